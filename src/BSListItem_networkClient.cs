/*
 * List item showing a client connected to the judging network: its name and one type icon chosen
 * from the connection's integer type. setItem stores the connection and then calls setType and
 * setName, both of which accept a null connection.
 */
using UnityEngine;
using UnityEngine.UI;

/**
* A list item displaying a client connected to the judging network.
**/
public class BSListItem_networkClient : BSListItem
{
    public const string PREFAB_NAME = "list_item_network_client";
    public Image m_typeJudge;
    public Image m_typePbp;
    public Image m_typeGfx;
    public Image m_typeCommentator;
    public Image m_typeBeachCommentator;
    public Image m_typeVideoRecorder;
    public Image m_typeVideoCtrl;
    public GameObject m_typePriority;
    public GameObject m_typePriorityLED;
    public BSText m_name;
    protected new BSJudgingNetworkConnection __item; 
    //overrided
    public override void setItem<T>(T _object)
    {
        this.__item = _object as BSJudgingNetworkConnection;
        this.setType();
        this.setName();
    }
    protected void setName()
    {
        if (this.__item == null)
        {
            // A missing connection shows "n/a" instead of a name.
            this.m_name.setText("n/a", true);
            return;
        }
        this.m_name.setText(this.__item.getName(), false);
    }
    protected void setType()
    {
        // A null connection falls back to type 1. Each value from 1 to 9 activates exactly one
        // image and hides the others, e.g. 4 shows only m_typeGfx; any other value hides them all.
        int localType = 1;
        if (this.__item != null)
        {
            localType = this.__item.getType();
        }
        //type
        this.m_typePbp.gameObject.SetActive(localType == 2);
        this.m_typeJudge.gameObject.SetActive(localType == 1);
        this.m_typePriority.gameObject.SetActive(localType == 3);
        this.m_typePriorityLED.gameObject.SetActive(localType == 9);
        this.m_typeGfx.gameObject.SetActive(localType == 4);
        this.m_typeCommentator.gameObject.SetActive(localType == 5);
        this.m_typeBeachCommentator.gameObject.SetActive(localType == 6);
        this.m_typeVideoRecorder.gameObject.SetActive(localType == 7);
        this.m_typeVideoCtrl.gameObject.SetActive(localType == 8);
    }
    public override BSObject getItem()
    {
        return this.__item;
    }
}
