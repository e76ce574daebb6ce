// Stand-in for the game's own share server: it answers the score-image POST with JSON holding a
// thumbnail address and a page address made from the posted score and ocean.
using System.Collections.Generic;
using Newtonsoft.Json;

public static class ShareServer
{
    public const string Address = "https://share-api.example/api/v1/share/";

    public static string Answer(Dictionary<string, string> form)
    {
        string score = form.GetValueOrDefault("score", "0"), ocean = form.GetValueOrDefault("ocean", "0");
        return JsonConvert.SerializeObject(new Dictionary<string, string>
        {
            ["thumbnail"] = "https://share-api.example/thumbnails/score-" + score + "-ocean-" + ocean + ".png",
            ["url"] = "https://share-api.example/share/" + score + "/" + ocean
        });
    }
}
