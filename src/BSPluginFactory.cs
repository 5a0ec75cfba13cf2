/*
 * Maps a plugin name to a new plugin instance on each call. Matching is exact and case-sensitive,
 * and unknown names return null.
 */
using UnityEngine;


// STATIC
public class BSPluginFactory
{
    public static ISPluginInterface Create( string _name )
    {
        switch ( _name )
        {
            case "surfatlas":
                return new ISSurfAtlas();
            case "imgtiles":
                return new ISImgTiles();
            case "country":
                return new ISCountry();
            case "dorreria":
                return new BSAppData();
        }

        return null;
    }
}
