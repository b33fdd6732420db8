/*
 * Shows a plot dialogue scene one line at a time. SetPlotData copies a plot's dialogue entries,
 * resolves each speaker's name and image id, and sorts the entries by IndexId. InitData then finds
 * the UI widgets and starts a coroutine that loads each distinct image texture before it shows the
 * first line. Each click on BtnNext shows the next line, with the speaker on the left or right
 * side. After the last line, the click posts the stored notification name and destroys the scene.
 * The coroutine can read the data as soon as it starts, so SetPlotData must run before InitData.
 */
using UnityEngine;
using System.Collections;
using System;
using PublicClass;
using System.Collections.Generic;
using ZalveFen;
using LitJson;


public class HRScenePlotDialogue : GTScene
{
    /// <summary>
    /// Textures cached by image id; DelayLoadTexImage reloads an entry that compares equal to null.
    /// </summary>
    private Dictionary<int, Texture> mDicCharTexture = new Dictionary<int, Texture>();
    private List<PlotDialogueData> mListDialData = new List<PlotDialogueData>();
    /// <summary>
    /// Used as a set of the distinct image ids of the current plot; each value is true and only the
    /// keys and the count are read.
    /// </summary>
    private Dictionary<int, bool> mDicCharImageId = new Dictionary<int, bool>();
    private UILabel mLabelNameLeft;
    private UITexture mTexImageLeft;
    private UILabel mLabelNameRight;
    private UITexture mTexImageRight;
    private UILabel mLabelText;
    private UISprite mSpriteTextPanel;
    private Color mColorTrue = new Color(1, 1, 1, 1);
    /// <summary>
    /// Color given to the silent speaker's image when two images are shown: grey with RGB of
    /// 160/255 and alpha 0.
    /// </summary>
    private Color mColorFlase = new Color(160 / (float)255, 160 / (float)255, 160 / (float)255, 0 / (float)255);
    /// <summary>
    /// True when the plot uses more than one distinct image id; both images then stay active and
    /// the one not speaking gets mColorFlase, otherwise the unused side is hidden.
    /// </summary>
    private bool mDisplayTwoImageFlag = false;
    /// <summary>
    /// Index of the next line PlayDialogue shows; it equals the list count once the last line has
    /// been shown.
    /// </summary>
    private int mPlayIndexId = 0;
    /// <summary>
    /// Notification name posted when the player clicks past the last line.
    /// </summary>
    private string mReturnPlotFinishFunction;

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops the texture loading coroutine, so a load still in progress does not go on to call
        // PlayDialogue on a destroyed scene.
        StopAllCoroutines();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/PlotDialogue/PanelPlotDialogue.prefab");
    }
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // InitData looks up widgets under mUI, so it is skipped when no UI instance exists.
        if (mUI != null)
        {
            InitData();
        }
    }

    /// <summary>
    /// Looks up the labels, textures and panel by their paths under mUI and hides both name labels
    /// until a line is shown. It then starts DelayLoadTexImage, which plays the first line once
    /// loading ends.
    /// </summary>
    public void InitData()
    {
        DelayClickEvent = false;
        mLabelText = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/LabelText");
        mSpriteTextPanel = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorBottom/LabelText/SpritePanel");
        mTexImageLeft = PublicFunction.GetComponentByLocalPath<UITexture>(mUI, "AnchorBottom/Left/LabelName/TexImage");
        mLabelNameLeft = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/Left/LabelName");
        mLabelNameLeft.gameObject.SetActive(false);
        mTexImageRight = PublicFunction.GetComponentByLocalPath<UITexture>(mUI, "AnchorBottom/Right/LabelName/TexImage");
        mLabelNameRight = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/Right/LabelName");
        mLabelNameRight.gameObject.SetActive(false);
        StartCoroutine(DelayLoadTexImage());
    }

    /// <summary>
    /// Returns the cached texture, or logs a warning and returns null when the id was never loaded,
    /// which leaves the image empty.
    /// </summary>
    private Texture GetTextureByImageId(int imageId)
    {
        if (mDicCharTexture.ContainsKey(imageId) == true)
        {
            return mDicCharTexture[imageId];
        }
        else
        {
            Debug.LogWarning("GetTextureByCharId Null/imageId=" + imageId);
            return null;
        }
    }

    /// <summary>
    /// Loads the textures one at a time, waiting on each async load, then shows the first line.
    /// With no image ids it shows the line at once, inside the StartCoroutine call. A failed load
    /// adds no cache entry, so PlayDialogue gets null from GetTextureByImageId for that id.
    /// </summary>
    private IEnumerator DelayLoadTexImage()
    {
        if (mDicCharImageId.Count > 0)
        {
            foreach (int imageId in mDicCharImageId.Keys)
            {
                if (mDicCharTexture.ContainsKey(imageId) == false)
                {
                    // Image ids map to Texture/Card/<id>.jpg, except the two ids below, which load
                    // a .png.
                    string path = string.Format("Texture/Card/{0}.jpg", imageId.ToString());
                    if (imageId == 73078 || imageId == 78000)
                        path = string.Format("Texture/Card/{0}.png", imageId.ToString());
                    GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
                    yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(Texture)));
                    if (holder.obj != null)
                    {
                        Texture tex = holder.obj as Texture;
                        mDicCharTexture.Add(imageId, tex);
                    }
                }
                else if (mDicCharTexture[imageId] == null)
                {
                    string path = string.Format("Texture/Card/{0}.jpg", imageId.ToString());
                    if (imageId == 73078 || imageId == 78000)
                        path = string.Format("Texture/Card/{0}.png", imageId.ToString());
                    GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
                    yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(Texture)));
                    if (holder.obj != null)
                    {
                        Texture tex = holder.obj as Texture;
                        mDicCharTexture[imageId] = tex;
                    }
                }
            }
        }
        PlayDialogue();
    }

    /// <summary>
    /// Resets playback and rebuilds the dialogue list from data. Each entry is copied into a new
    /// object, and the speaker's name and image id come from the character table. A null data
    /// leaves an empty list, so the first BtnNext click ends the plot.
    /// </summary>
    public void SetPlotData(PlotData data, string returnFunction)
    {
        mPlayIndexId = 0;
        mReturnPlotFinishFunction = returnFunction;
        mDicCharImageId.Clear();
        mListDialData.Clear();
        if (data != null)
        {
            // Image id for characters whose table ImageId is 1; it is worked out once from the
            // main role and then reused for the remaining entries.
            int imageId = 0;
            for (int i = 0; i < data.ListPlotDialogueData.Count; i++)
            {
                PlotDialogueData dialData = data.ListPlotDialogueData[i];
                PlotCharacterData charData = HRXmlPlotDialogue.GetInstance().GetPlotCharDataByCharId(dialData.CharId);
                PlotDialogueData newDialData = new PlotDialogueData();
                newDialData.IndexId = dialData.IndexId;
                newDialData.AnchorType = dialData.AnchorType;
                newDialData.CharId = dialData.CharId;
                newDialData.Content = dialData.Content;
                // Entries whose character is not found keep the default image id and name and add
                // nothing to mDicCharImageId.
                if (charData != null)
                {
                    if (charData.ImageId == 1)
                    {
                        if (imageId == 0)
                        {
                            PublicClass.ROLESEXTYPE Sex = HRLogicRole.GetInstance().GetMainRoleData().Sex;
                            // Star defaults to 3 when GetMilitaryGeneralFormWhereId(1) returns
                            // null; sex and star then pick the card image through
                            // GetRoleCardImageId.
                            int star = 3;
                            if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereId(1) != null)
                            {
                                star = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereId(1).Star;
                            }
                            imageId = HRLogicRole.GetInstance().GetRoleCardImageId(Sex, star);
                        }
                        newDialData.ImageId = imageId;
                        newDialData.Name = HRLogicRole.GetInstance().GetMainRoleData().UName;
                    }
                    else
                    {
                        newDialData.ImageId = charData.ImageId;
                        newDialData.Name = charData.Name;
                    }
                    if (mDicCharImageId.ContainsKey(newDialData.ImageId) == false)
                    {
                        mDicCharImageId.Add(newDialData.ImageId, true);
                    }
                }
                mListDialData.Add(newDialData);
                // Sorting by IndexId makes playback follow IndexId rather than row order; for
                // IndexIds 3, 1, 2 the lines play as 1, 2, 3.
                mListDialData.Sort(delegate(PlotDialogueData a, PlotDialogueData b) { return a.IndexId.CompareTo(b.IndexId); });
            }
            // For example, speakers with image ids 5 and 5 give one key, so the other side is
            // hidden; ids 5 and 7 give two keys, so both images stay visible.
            if (mDicCharImageId.Count > 1)
            {
                mDisplayTwoImageFlag = true;
            }
            else
            {
                mDisplayTwoImageFlag = false;
            }
        }
        else
        {
            mDisplayTwoImageFlag = false;
        }
    }

    /// <summary>
    /// mPlayIndexId already points past the shown line. With three lines, the first shows on load,
    /// two clicks show the rest, and the third click posts the notification and destroys the scene.
    /// </summary>
    private void DealClickUIButton(GameObject click)
    {
        if (click.name.Equals("BtnNext"))
        {
            if (mPlayIndexId >= mListDialData.Count)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnPlotFinishFunction);
                GTSceneManager.GetInstance().DestoryScene(this);
            }
            else
            {
                PlayDialogue();
            }
        }
    }

    /// <summary>
    /// Shows the line at mPlayIndexId and advances the index; an out-of-range index does nothing
    /// and leaves the index unchanged.
    /// </summary>
    private void PlayDialogue()
    {
        if (mPlayIndexId >= 0 && mPlayIndexId < mListDialData.Count)
        {
            PlotDialogueData playData = mListDialData[mPlayIndexId];
            if (playData != null)
            {
                mLabelText.text = playData.Content;
                // Any AnchorType other than LEFT is drawn on the right.
                if (playData.AnchorType == PlotDialogueData.ANCHORTYPE.LEFT)
                {
                    // A CharId of 0 or less hides this side's name and leaves the image and panel
                    // as they were.
                    if (playData.CharId > 0)
                    {
                        if (mLabelNameLeft.text != playData.Name)
                        {
                            mLabelNameLeft.text = playData.Name;
                        }
                        if (mTexImageLeft != null)
                        {
                            // The texture is reassigned only when none is set or when its name
                            // differs from the image id string.
                            if (mTexImageLeft.mainTexture == null || mTexImageLeft.mainTexture.name != playData.ImageId.ToString())
                            {
                                mTexImageLeft.mainTexture = GetTextureByImageId(playData.ImageId);
                            }
                            mTexImageLeft.color = mColorTrue;
                            if (mTexImageLeft.gameObject.activeSelf == false)
                            {
                                mTexImageLeft.gameObject.SetActive(true);
                            }
                        }
                        mLabelNameLeft.gameObject.SetActive(true);
                        // The text panel gets a Y rotation of 0 for a left speaker and 180 for a
                        // right one, which mirrors it toward that side.
                        mSpriteTextPanel.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        mLabelNameLeft.gameObject.SetActive(false);
                    }
                    // With two images, the other side stays visible but gets mColorFlase; with one
                    // image, it is hidden.
                    if (mDisplayTwoImageFlag == true)
                    {
                        if (mTexImageRight != null)
                        {
                            mTexImageRight.color = mColorFlase;
                        }
                    }
                    else
                    {
                        if (mTexImageRight.gameObject.activeSelf == true)
                        {
                            mTexImageRight.gameObject.SetActive(false);
                        }
                    }
                    // Only the speaking side's name label is shown.
                    mLabelNameRight.gameObject.SetActive(false);
                }
                else
                {
                    if (playData.CharId > 0)
                    {
                        if (mLabelNameRight.text != playData.Name)
                        {
                            mLabelNameRight.text = playData.Name;
                        }
                        if (mTexImageRight != null)
                        {
                            if (mTexImageRight.mainTexture == null || mTexImageRight.mainTexture.name != playData.ImageId.ToString())
                            {
                                mTexImageRight.mainTexture = GetTextureByImageId(playData.ImageId);
                            }
                            mTexImageRight.color = mColorTrue;
                            if (mTexImageRight.gameObject.activeSelf == false)
                            {
                                mTexImageRight.gameObject.SetActive(true);
                            }
                        }
                        mLabelNameRight.gameObject.SetActive(true);
                        mSpriteTextPanel.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                    {
                        mLabelNameRight.gameObject.SetActive(false);
                    }
                    if (mDisplayTwoImageFlag == true)
                    {
                        if (mTexImageLeft != null)
                        {
                            mTexImageLeft.color = mColorFlase;
                        }
                    }
                    else
                    {
                        if (mTexImageLeft.gameObject.activeSelf == true)
                        {
                            mTexImageLeft.gameObject.SetActive(false);
                        }
                    }
                    mLabelNameLeft.gameObject.SetActive(false);
                }
            }
            // The index advances even when the entry is null, so a null entry is skipped without
            // showing anything.
            mPlayIndexId++;
        }
    }
}
