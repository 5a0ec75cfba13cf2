/*
 * Shows one seeded rider's seed number, formatted with m_formatSeed, and name; either text is
 * optional.
 */
using UnityEngine;

public class BSSessionSeed : MonoBehaviour
{
    public string m_formatSeed = "";

    public BSText m_seed;
    public BSText m_name;

    public void setRider(BSGfxDataSessionSeed _rider)
    {
        if (m_seed != null)
        {
            m_seed.setText(_rider.getSeed().ToString(m_formatSeed), false);
        }
        if (m_name != null)
        {
            m_name.setText(_rider.getName(), false);
        }
    }
}
