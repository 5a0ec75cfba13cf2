/*
 * List item for a heat rider: colors its swatch by rashguard, gives the name and run-count labels
 * a text color readable on it, and shows an abbreviated name with bib extension, plus a run count
 * when judging exists.
 */
using UnityEngine;

/**
* A list item displaying a rider of a heat.
**/
public class BSListItem_pbpRider : BSListItem
{
    public const string PREFAB_NAME = "list_item_pbp_rider";
    public BSImg m_color;
    public BSText m_name;
    public BSText m_nbRuns;
    protected new BSEventMgtHeatParticipant __item;
    //overrided
    public override void setItem<T>(T _object)
    {
        this.__item = _object as BSEventMgtHeatParticipant;
        this.setJerseyColor();
        this.setName();
        this.setNbRuns();
        this.setSelected("");
    }
    protected string setJerseyColor()
    {
        string color = BSAppUI.InitRashguardColor(this.__item, this.m_color);
        // The text style comes from the color returned by InitRashguardColor so both labels match
        // the swatch.
        this.m_name.setStyle(BSHeatStatus.GetTextColorForHeatRiderColor(color));
        this.m_nbRuns.setStyle(BSHeatStatus.GetTextColorForHeatRiderColor(color));
        return color;
    }
    protected void setName()
    {
        string name = "";
        if (this.__item != null)
        {
            name = ISString.AbbreviateName(this.__item.getName(false, false));
            // The name is abbreviated first, then the bib extension is appended.
            name = this.__item.appendBidNumberExtension(name);
        }
        this.m_name.setText(name, false);
    }
    protected void setNbRuns()
    {
        string nbRunsDesc = "";
        // Empty judging leaves the label blank; otherwise the next run index is substituted into
        // the text.
        if (this.__item != null && !this.__item.isJudgingEmpty())
        {
            nbRunsDesc = ISLocalization.LocalizeAndReplace("judge_pbp_rider_header_nb_runs", this.__item.getJudging().getNextRunIndex());
        }
        this.m_nbRuns.setText(nbRunsDesc, false);
    }
    public override BSObject getItem()
    {
        return this.__item;
    }
}
