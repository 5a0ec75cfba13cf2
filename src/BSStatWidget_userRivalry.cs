/*
 * Shows a two-user head-to-head: both profile images, each side's record, and a VS bar split by
 * the left user's share of wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSStatWidget_userRivalry : MonoBehaviour
{
    public const string PREFAB_NAME = "stat_rider_heat_rivalry";

    public BSImg m_profileImgLeft;
    public BSText m_recordLeft;

    public BSImg m_profileImgRight;
    public BSText m_recordRight;

    public BSStatUIChart_progressBarVS m_progress;

    public void initContent(string _userIdLeft, string _userIdRight, int _winsLeft, int _lossesLeft, BSStatUIChartMaterialConfiguration.Style _colorLeft = BSStatUIChartMaterialConfiguration.Style.red, BSStatUIChartMaterialConfiguration.Style _colorRight = BSStatUIChartMaterialConfiguration.Style.red)
    {
        m_profileImgLeft.loadFromS3(_userIdLeft, BSImg.S3Image.profile, BSImg.S3Entity.user);
        m_recordLeft.setText(_winsLeft.ToString() + " - " + _lossesLeft.ToString());

        m_profileImgRight.loadFromS3(_userIdRight, BSImg.S3Image.profile, BSImg.S3Entity.user);
        // The right side's record is the left side's record reversed: 3 wins and 1 loss show as "3
        // - 1" on the left and "1 - 3" on the right.
        m_recordRight.setText(_lossesLeft.ToString() + " - " + _winsLeft.ToString());

        int total = _winsLeft + _lossesLeft;
        // With no matches played, the bar splits evenly at 0.5. For 3 wins and 1 loss it is 0.75.
        float balance = total > 0 ? ((float)_winsLeft/ (float)total) : .5f;
        m_progress.setData(balance, _colorLeft, _colorRight);
    }
}
