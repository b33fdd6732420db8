/*
 * Reveals and hides one flip card. DrawLots reads the card's reward from the flip data list and
 * resolves its name, quality and icon by reward kind. It finds the card's child parts by name and
 * starts a chain of tweens. The back turns, then ReturnRotatingOver sets the icon and turns it in,
 * then SetName shows the name and posts ReturnSetLight to the scene. Reset runs the chain
 * backwards through ReturnRotatingOverss and SetNamess, using the parts DrawLots found, so it
 * needs an earlier DrawLots on the same card.
 */
using UnityEngine;
using PublicClass;

public class SelfCARDS:MonoBehaviour
{
    private UILabel LabelPropName;

    private GameObject LuminousSprite;

    private UISprite Thing;

    private UISprite Things;

    private UISprite ThingCase;

    /// <summary>
    /// Holds the reward id at first; DrawLots replaces it with an icon id once the reward is
    /// resolved.
    /// </summary>
    public int Id;

    public int quality;

    private string Name;

    private TweenRotation thingTw;

    /// <summary>
    /// The scene sets this before each DrawLots.
    /// </summary>
    public GameObject clickObj;

    public void DrawLots(GameObject obj,bool bl,int index)
    {
        // index picks the entry in the flip data list: 0 for the clicked card, 1 to 5 for the
        // rest.
        Id = HRLogicMysteryShop.GetInstance().mFilpCARDSDataList[index].Id;
        Transform[] uis = obj.GetComponentsInChildren<Transform>(true);
        TIPSTYPE tips = HRLogicTips.GetInstance().GetTipsTypeforID(Id);
        if (tips == TIPSTYPE.Equipment)
        {
            EquipmentData xdm = HRXmlEquipment.GetInstance().GetEquipmentDataforID(Id);
            quality = xdm.Quality;
            Name = xdm.EquipName;
            Id = xdm.IconID;

            // Star levels 2 to 5 map to cases 1 to 4 and wrap the name in a colour tag; any other
            // level leaves it plain. A level of 3 gives case 2 and the [00FF00] tag.
            switch (xdm.EquipSTARlEVEL - 1)
            {
                case 1:
                    Name = PublicFunction.SetLabelColor("[FFFFFF]", Name, "[-]");
                    break;
                case 2:
                    Name = PublicFunction.SetLabelColor("[00FF00]", Name, "[-]");
                    break;
                case 3:
                    Name = PublicFunction.SetLabelColor("[0000FF]", Name, "[-]");
                    break;
                case 4:
                    Name = PublicFunction.SetLabelColor("[FF00FF]", Name, "[-]");
                    break;
            }
        }
        else if (tips == TIPSTYPE.Generals)
        {
            MilitaryGeneralData xdm = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(Id);
            quality = xdm.Quality;
            Name = xdm.Name;
            Id = xdm.IconImageID;

            // Same colour mapping, taken from the general's star count.
            switch (xdm.Star - 1)
            {
                case 1:
                    Name = PublicFunction.SetLabelColor("[FFFFFF]", Name, "[-]");
                    break;
                case 2:
                    Name = PublicFunction.SetLabelColor("[00FF00]", Name, "[-]");
                    break;
                case 3:
                    Name = PublicFunction.SetLabelColor("[0000FF]", Name, "[-]");
                    break;
                case 4:
                    Name = PublicFunction.SetLabelColor("[FF00FF]", Name, "[-]");
                    break;
            }
        }
        else if (tips == TIPSTYPE.Props)
        {
            PropsData xdm = HRXmlProps.GetInstance().GetPropsDataForID(Id);
            Name = xdm.Name;
            Id = xdm.IconID;
            quality = xdm.Quality;
        }
        else if (tips == TIPSTYPE.Treasure)
        {
            // Ids strictly between 17010 and 17030 are read from the soul-system rule data, with
            // Stars as quality. Any other treasure id is read as equipment.
            if (Id > 17010 && Id < 17030)
            {
                XmlRuleAttributeData xms = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(Id);
                Name = xms.Name;
                quality = xms.Stars;
                Id = xms.ImageId;
            }
            else
            {
                EquipmentData xmd = HRXmlEquipment.GetInstance().GetEquipmentDataforID(Id);
                Name = xmd.EquipName;
                quality = xmd.Quality;
                Id = xmd.IconID;
            }
        }
        // The parts are looked up on every DrawLots and cached for Reset and the tween callbacks.
        foreach (Transform ui in uis)
        {
            if (ui.gameObject.name == "LabelPropName")
            {
                LabelPropName = ui.gameObject.GetComponent<UILabel>();
            }
            else if (ui.gameObject.name == "LuminousSprite")
            {
                LuminousSprite = ui.gameObject;
            }
            else if (ui.gameObject.name == "Thing")
            {
                Thing = ui.gameObject.GetComponent<UISprite>();
            }
            else if (ui.gameObject.name == "Things")
            {
                Things = ui.gameObject.GetComponent<UISprite>();
            }
            else if (ui.gameObject.name == "ThingCase")
            {
                ThingCase = ui.gameObject.GetComponent<UISprite>();
            }
        }
        // Only the clicked card, where bl is true, gets the glow.
        if (bl)
        {
            if (LuminousSprite != null)
            {
                LuminousSprite.SetActive(true);
            }
        }
        if (Things != null)
        {
            thingTw = Things.gameObject.GetComponent<TweenRotation>();
            if (thingTw != null)
            {
                // When the tween ends it calls the named method on eventReceiver, so the string
                // must match ReturnRotatingOver exactly.
                thingTw.callWhenFinished = "ReturnRotatingOver";
                thingTw.eventReceiver = this.gameObject;
                thingTw.enabled = true;
                thingTw.PlayForward();
            }
        }

        BoxCollider button = obj.GetComponent<BoxCollider>();
        if (button != null)
        {
            // Disabling the collider keeps the card from being clicked again until Reset.
            button.enabled = false;
        }
    }

    private void ReturnRotatingOver()
    {
        thingTw = Thing.gameObject.GetComponent<TweenRotation>();
        if (thingTw != null)
        {
            // By now Id and quality hold the resolved icon id and quality. The icon is set only
            // after the back has turned.
            HRSceneManager.GetInstance().SetPublicIconImage(Id, Thing, Id, ThingCase, quality, true);
            Thing.gameObject.SetActive(true);
            thingTw.callWhenFinished = "SetName";
            thingTw.eventReceiver = this.gameObject;
            thingTw.enabled = true;
            thingTw.PlayForward();
        }
    }

    private void SetName()
    {
        this.LabelPropName.gameObject.SetActive(true);
        this.LabelPropName.text = Name;
        HRSceneManager.GetInstance().SetPublicLabelColor(LabelPropName, quality);
        this.ThingCase.gameObject.SetActive(true);

        // The scene answers by moving its light under its clicked card.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnSetLight", null);
    }

    public void Reset(GameObject click)
    {
        // Re-enables the collider and starts the reverse: Thing turns back first, then Things.
        this.LuminousSprite.SetActive(false);
        BoxCollider button = click.GetComponent<BoxCollider>();
        if (button != null)
        {
            button.enabled = true;
        }
        if (Thing != null)
        {
            thingTw = Thing.gameObject.GetComponent<TweenRotation>();
            if (thingTw != null)
            {
                thingTw.callWhenFinished = "ReturnRotatingOverss";
                thingTw.eventReceiver = this.gameObject;
                thingTw.enabled = true;
                thingTw.PlayReverse();
            }
        }
    }

    private void ReturnRotatingOverss()
    {
        thingTw = Things.gameObject.GetComponent<TweenRotation>();
        if (thingTw != null)
        {
            thingTw.callWhenFinished = "SetNamess";
            thingTw.eventReceiver = this.gameObject;
            thingTw.enabled = true;
            // Clears the icon sprite before the back turns in again.
            Thing.spriteName = string.Empty;
            thingTw.PlayReverse();
        }
    }

    private void SetNamess()
    {
        // Ends the reverse chain: it hides the name label and frame and empties the text.
        this.LabelPropName.gameObject.SetActive(false);
        this.ThingCase.gameObject.SetActive(false);
        this.LabelPropName.text = string.Empty;
    }
}
