/*
 * Scatters 100 speck sprites when the object wakes, each with a random position in a tall column,
 * a random name from speckNames, a random z rotation and the same parent as this object.
 * speckNames must not be empty, or the index throws.
 */
using UnityEngine;

public class SpeckMaker : MonoBehaviour {

    public tk2dSprite speckPrefab;

    public string[] speckNames;

    void Awake () 
    {
        for(int i = 0; i < 100; ++i)
	    {
            tk2dSprite speckSprite = Instantiate(speckPrefab);
            speckSprite.transform.position = new Vector3(Random.Range(-17f, 17f), Random.Range(0f, 300f), Random.Range(0.5f, 25f));
            speckSprite.SetSprite(speckNames[Random.Range(0, speckNames.Length)]);
            speckSprite.transform.parent = transform.parent;
            speckSprite.transform.localScale = new Vector3(1f, 1f, 1f);
            speckSprite.scale = new Vector3(3f, 3f, 1f);
            speckSprite.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0f, 360f));
	    }
	}
}
