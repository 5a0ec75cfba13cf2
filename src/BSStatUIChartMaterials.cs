/*
 * Scene-wide registry of style configurations reached through a static instance. Chart widgets
 * call Find with a style and get back the first configuration whose m_style matches, or null plus
 * a logged error when there is no instance, no configurations or no match.
 */
using UnityEngine;

public class BSStatUIChartMaterials : MonoBehaviour 
{
    public static BSStatUIChartMaterials Instance;
    public BSStatUIChartMaterialConfiguration[] m_configurations;

    //===============================================================================================
    public BSStatUIChartMaterials()
    {
        // The last constructed component becomes the instance that Find uses.
        Instance = this;
    }

    //===============================================================================================
    public BSStatUIChartMaterialConfiguration find(BSStatUIChartMaterialConfiguration.Style _style)
    {
        if(m_configurations.Length == 0)
        {
            Debug.LogError("Start Chart error: you need to add material configurations!!");
            return null;
        }

        for (int i = 0; i < m_configurations.Length; i++)
        {
            // Null slots are skipped. With duplicate styles, the earliest in the array wins.
            if (m_configurations[i] != null && m_configurations[i].m_style == _style)
            {
                return m_configurations[i];
            }
        }
        Debug.LogError("Start Chart error: can't find configuration for "+ _style.ToString()+"!!");
        return null;
    }

    //===============================================================================================
    public static BSStatUIChartMaterialConfiguration Find(BSStatUIChartMaterialConfiguration.Style _style)
    {
        if(Instance == null)
        {
            Debug.LogError("Start Chart error: you need to add the monobehavior: BSStatUIChartMaterials!!");
            return null;
        }

        return Instance.find(_style);
    }
}
