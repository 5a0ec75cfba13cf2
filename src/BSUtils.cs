/*
 * Formats a height in centimetres or a weight in kilograms as the number, a space and a unit label
 * localized by key.
 */
using UnityEngine;

public class BSUtils
{
    public static string ConvertHeight(int _heightCM)
    {
        string height = "" + _heightCM;
        string keyCm = "stact_common_unit_height_cm";
        return height+" "+ISLocalization.Localize(keyCm);
    }

    public static string ConvertWeight(int _weightKG)
    {
        string weight = "" + _weightKG;
        string keyKg = "stact_common_unit_weight_kg";
        return weight+" "+ISLocalization.Localize(keyKg);
    }
}
