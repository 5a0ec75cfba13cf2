/*
 * List row for a saved video whose id is a slash-separated event/heat/file path. It reuses the
 * run-video label logic and passes the event and heat, so the shown name is prefixed with them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BSListItem_favoriteVideo : BSListItem_runVideo
{
    public const string PREFAB_NAME = "list_item_favoritevideo";

    public override void init(string _id)
    {
        __id = _id;

        string[] _split = _id.Split('/');
        // Example: "E/Heat_2/a_red_4_1.mp4" gives file "a_red_4_1.mp4", event "E" and heat "Heat
        // #2", so the name reads "E / Heat #2 / Run #4".
        setInfoFromFilename(_split[2], _split[0], _split[1].Replace("_", " #"));
    }

}
