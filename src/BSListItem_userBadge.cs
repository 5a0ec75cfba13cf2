/*
 * A badge row that shows the badge icon, translated title and description, and the current and
 * next level. A progress track places the current value between the previous and next level
 * thresholds. The current value label is moved along the track, the end labels are hidden when it
 * would overlap them, and the bar is filled to the same fraction. getItem returns null, so the row
 * holds no selectable data.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_userBadge:BSListItem
{
    public const string PREFAB_NAME = "list_item_user_badge";

    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public GameObject m_badgeIcon;
    public BSText m_name;
    public BSText m_subtitle;
    public BSText m_level;
    public BSText m_levelNext;
    public BSText m_valuePrevious;
    public BSText m_valueCurrent;
    public BSText m_valueNext;
    public RectTransform m_progressBar;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------

    //--------------------------
    // GETTERS / SETTERS
    //--------------------------
    public override void setItem<T>(T _object)
    {
        BSAppDataBadge item = _object as BSAppDataBadge;

        string code = item.getCode();
        int level = item.getLevel();

        // The child of m_badgeIcon named by the badge code is shown as the icon.
        ISUnityUtils.ShowChildWithName(m_badgeIcon, item.getCode());
        m_name.setText("stact_common_badge_title_" + code, true);
        m_subtitle.setText("stact_common_badge_description_" + code, true);

        m_level.setText(level.ToString(), false);
        m_levelNext.setTextAndReplace("stact_common_badge_level", (level + 1).ToString());

        int valueToDisplay = item.getValue();
        int valueNexLevel = item.getThresholdForLevel(level + 1);
        int valuePrevLevel = item.getThresholdForLevel(level);
        
        // A value sitting exactly on its level's threshold would put the marker at the start. For
        // level 1 or above the lower bound drops one level. For example, level 2 with thresholds
        // 10, 20 and 40 and value 20 gives prev 10 and next 40.
        if(valuePrevLevel == valueToDisplay && level >= 1)
        {
            valuePrevLevel = item.getThresholdForLevel(level - 1);
        }

        m_valuePrevious.setText(valuePrevLevel.ToString(), false);
        m_valueCurrent.setText(valueToDisplay.ToString(), false);
        m_valueNext.setText(valueNexLevel.ToString(), false);

        // The fraction between the bounds: prev 10, next 40 and value 25 give (25-10)/30 = 0.5.
        float delta = (valueToDisplay - valuePrevLevel) / (float)(valueNexLevel - valuePrevLevel);
        Vector2 prevPos = m_valuePrevious.GetComponent<RectTransform>().anchoredPosition;
        Vector2 nextPos = m_valueNext.GetComponent<RectTransform>().anchoredPosition;
        // The current label is placed the same fraction of the way between the previous and next
        // labels' positions.
        Vector2 curPos = Vector2.Lerp(prevPos, nextPos, delta);
        m_valueCurrent.GetComponent<RectTransform>().anchoredPosition = curPos;

        float prevSpace = (curPos - prevPos).x;
        float nextSpace = (nextPos - curPos).x;
        float txtWidth = m_valueCurrent.GetComponent<RectTransform>().rect.width;

        // Each end label stays visible only if the horizontal gap to the current label is wider
        // than that label's width.
        m_valuePrevious.gameObject.SetActive(prevSpace > txtWidth);
        m_valueNext.gameObject.SetActive(nextSpace > txtWidth);

        // The bar's right anchor is set to the fraction, so it fills that share of its parent's
        // width.
        m_progressBar.anchorMax = new Vector2(delta, 1);
    }

    public override BSObject getItem()
    {
        return null;
    }
}
