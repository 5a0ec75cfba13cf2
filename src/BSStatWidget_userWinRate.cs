/*
 * Shows a user's profile image, name, win percentage, total and wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSStatWidget_userWinRate : MonoBehaviour
{
    public BSImg m_profileImg;
    public BSText m_name;
    public BSText m_pourcentage;
    public BSText m_total;
    public BSText m_wins;

    public void initContent(string _userId, BSUser _user, int _total, int _wins)
    {
        m_profileImg.loadFromS3(_userId, BSImg.S3Image.profile, BSImg.S3Entity.user);
        // When no user record is given, the raw id is shown as the name.
        string name = (_user != null ? _user.getName() : _userId);
        m_name.setText(name);
        // The percentage is rounded to a whole number and shown without a "%" sign. For example, 7
        // wins out of 20 shows as 35, and a zero total shows as 0.
        int rate = _total == 0 ? 0 : Mathf.RoundToInt((float)_wins / (float)_total * 100f);
        m_pourcentage.setText(rate.ToString());
        m_total.setText(_total.ToString());
        m_wins.setText(_wins.ToString());
    }
}
