/*
 * Shows Newtonsoft.Json round trips. JNSimpleObjectSample turns a JNSimpleObjectModel into JSON
 * text and reads it back. JNBsonSample writes the same model as BSON into memory, logs it as
 * Base64, then reads it back from the bytes. The other classes are plain property models that
 * serve as serialization shapes.
 */
using System.IO;

using RenleRa.Json.Examples;

using Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels;

using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Serialization;

/// <summary>
/// The setters are private, so only the constructor assigns these values.
/// </summary>
public class Obdenix
{
	public Obdenix()
	{
		Name = "Sample Author";
		Age = 34;
		Url = "http://www.sample-author.example";
	}
	
	public string Name { get; private set; }
	public int Age { get; private set; }
	public string Url { get; private set; }
}

public class SampleObject
{
	public SampleObject()
	{
	}
	
	public string StringProperty { get; set; }
	public float FloatProperty { get; set; }
	public System.Guid GuidProperty { get; set; }
	public UnityEngine.Vector3 VectorProperty { get; set; }
}

namespace RenleRa.Json.Examples
{
	public class JNSimpleObjectSample
	{
		public void Sample()
		{
			JNSimpleObjectModel model = new JNSimpleObjectModel()
			{ 
				IntValue = 5, 
					FloatValue = 4.98f,
					StringValue = "Simple Object",
					IntList = new System.Collections.Generic.List<int>{4,7,25,34},
					ObjectType = JNObjectType.BaseClass
			};
			
			// Serialize then deserialize; the log below prints 4, the number of IntList entries
			// that survived the trip.
			string result = JsonConvert.SerializeObject(model);
			
			JNSimpleObjectModel result2 = JsonConvert.DeserializeObject<JNSimpleObjectModel>(result);

			UnityEngine.Debug.Log (result2.IntList.Count);
		}
	}
	
	public class JNBsonSample
	{
		public void Sample()
		{
			JNSimpleObjectModel model = new JNSimpleObjectModel()
			{ 
				IntValue = 5, 
					FloatValue = 4.98f,
					StringValue = "Simple Object",
					IntList = new System.Collections.Generic.List<int>{4,7,25,34},
					ObjectType = JNObjectType.BaseClass
			};
			
			byte[] result = new byte[]{};
			using(MemoryStream stream = new MemoryStream())
			{
				// ToArray runs after the writer's using block ends, so all written bytes are in
				// the stream. MemoryStream.ToArray still works even if the stream has been closed.
				using(BsonWriter writer = new BsonWriter(stream))
				{
					JsonSerializer serializer = new JsonSerializer();
					serializer.Serialize(writer, model);
				}
				result = stream.ToArray();
				string toSave = System.Convert.ToBase64String(result);
				UnityEngine.Debug.Log(toSave);
			}
			
			JNSimpleObjectModel test3;
			// Reads the BSON back from a fresh stream over the saved bytes.
			using(MemoryStream stream = new MemoryStream(result))
			{
				using (BsonReader reader = new BsonReader(stream))
				{
					JsonSerializer serializer = new JsonSerializer();
					test3 = serializer.Deserialize<JNSimpleObjectModel>(reader);
				}
			}
			// On success this logs "Simple Object".
			if (test3 != null)
			{
				UnityEngine.Debug.Log(test3.StringValue);
			}
		}
	}
}

namespace RenleRa.Json.Examples
{
	public class JNSimpleObjectModel
	{
		public int IntValue { get; set; }
		
		public float FloatValue { get; set; }
		
		public string StringValue { get; set; }

		public System.Collections.Generic.List<int> IntList { get; set; }

		public JNObjectType ObjectType { get; set; }
	}
	
	/// <summary>
	/// Adds one string property; neither sample above uses it.
	/// </summary>
	public class JNSubClassModel : JNSimpleObjectModel
	{
		public string SubClassStringValue { get; set; }
	}
}

namespace Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels
{
	public class SimpleClassObject
	{
		public SimpleClassObject()
		{}
		
		public string TextValue { get; set; }
		public int NumberValue { get; set; }
		public UnityEngine.Vector3 VectorValue { get; set; }
	}
	
	
	public class SampleBase
	{
		public SampleBase()
		{}
		
		public string TextValue { get; set; }
		public int NumberValue { get; set; }
		public UnityEngine.Vector3 VectorValue { get; set; }
	}
	
	/// <summary>
	/// Adds a list and an int-keyed dictionary; Json.NET writes dictionary keys as JSON
	/// property-name strings.
	/// </summary>
	public class SampleChild : SampleBase
	{
		public SampleChild()
		{}
		
		public System.Collections.Generic.List<SimpleClassObject> ObjectList { get; set; }
		public System.Collections.Generic.Dictionary<int, SimpleClassObject> ObjectDictionary { get; set; }
	}
}
