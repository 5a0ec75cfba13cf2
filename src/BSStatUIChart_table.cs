/*
 * Shows radar-type chart data as a table. The data's labels become the column headers and the user
 * ids become row labels. The values are given as strings, and the best values are highlighted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSStatUIChart_table : BSStatUIChart
{
    public const string VIEW_TYPE = "table";
    public BSTable m_table;

    public override string getType()
    {
        return VIEW_TYPE;
    }

    protected override void initContent()
    {
        BSStatsChartData_radar data = __data as BSStatsChartData_radar;

        List<string> labels = data.getLabels();
        List<List<string>> values = data.getValuesToString();
        List<BSStatUIChartMaterialConfiguration.Style> styles = data.getStyles();
        List<List<bool>> isBest = data.getIsBest();

        List<string> userNames = new List<string>();
        List<string> userIds = data.getUserIds();

        // Only the first id is checked. If it contains "lbl:", every id is treated as literal
        // text, the "lbl:" is removed, and the text is translated. Otherwise all ids are looked up
        // as user names, which are not translated.
        bool headerTranslated = false;
        if (userIds.Count > 0)
        {
            if (userIds[0].Contains("lbl:"))
            {
                headerTranslated = true;
                userNames = new List<string>();
                for (int i = 0; i < userIds.Count; i++)
                {
                    userNames.Add(userIds[i].Replace("lbl:", ""));
                }
            }
            else
            {
                userNames = BSApp.GetObjectsName(userIds, BSImg.S3Entity.user, true);
            }
        }

        // headerTranslated is passed in the slot that controls translation of the row labels. The
        // column headers are always translated, and the values never are.
        m_table.setValues(labels, userNames, values, true, headerTranslated, false, isBest, styles);
    }
        
}
