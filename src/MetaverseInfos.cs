/*
 * Shows the details of one selected metaverse and loads its scene when the player joins. Assigning
 * CurrentMetaverseProperties copies its name and description into the labels, and SetUserList
 * fills in the active-user count and hands the names to the connected-user list. onClickJoin reads
 * the scene name from the current definition, so that property must be set before the button is
 * used. The click starts an asynchronous scene load, and Update then polls it each frame to move
 * the progress bar and fire a screen fade once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SmartLocalization;
using PrideRel;
using System.Collections.Generic;

public class MetaverseInfos : MonoBehaviour {

    public Text MetaverseName;
    public Text ActiveUser;
    public HomeActorsList ConnectedUserList; 

    public Text MetaverseDescription;

    ValnodexMetaverseDefinition currentMetaverseProperties;

    /// <summary>
    /// The setter pushes the name and description to the labels right away, so the UI matches the
    /// definition from the moment it is assigned.
    /// </summary>
    public ValnodexMetaverseDefinition CurrentMetaverseProperties
    {
        get { return currentMetaverseProperties; }
        set{
            currentMetaverseProperties = value;
            MetaverseName.text = currentMetaverseProperties.MetaverseName;
            MetaverseDescription.text = currentMetaverseProperties.MetaverseDescription;

        }
            
    }
    public Button btnJoin;
    public Text lblLoading;
    public Scrollbar barProgress;
    public AsyncOperation asyncOperation;

    /// <summary>
    /// Stays true after the first successful OnFadeOut call, so the fade is started only once per
    /// load.
    /// </summary>
    bool fading;
    /// <summary>
    /// Set once the load reports done; after that Update stops touching the progress bar.
    /// </summary>
    bool doneLoadingLevel;

    // Use this for initialization
    void Start () {
        btnJoin.gameObject.SetActive(true);
        lblLoading.gameObject.SetActive(false);
        barProgress.size = 0;
        barProgress.gameObject.SetActive(false);

        fading = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (asyncOperation != null && !doneLoadingLevel)
        {
            // AsyncOperation.progress runs from 0 to 1, so it maps straight onto the scrollbar's
            // size.
            barProgress.size = asyncOperation.progress;

            // Past 0.75 progress the fade starts. The ScreenFade is looked up on the main camera's
            // children first, then on the camera itself. If neither has one, fading stays false
            // and the lookup repeats next frame.
            if(asyncOperation.progress > 0.75f && !fading)
            {
                //Get the screenFadeOut Out Value
                if (Camera.main.GetComponentInChildren<ScreenFade>() != null)
                {
                    Camera.main.GetComponentInChildren<ScreenFade>().OnFadeOut();
                    fading = true;
                }
                else if (Camera.main.GetComponent<ScreenFade>() != null)
                {
                    Camera.main.GetComponent<ScreenFade>().OnFadeOut();
                    fading = true;
                }
            }
            if (asyncOperation.isDone) {
                doneLoadingLevel = true;
            }
        }
	}

    /// <summary>
    /// Counts the names to build the label. For example, two names give "2 " plus the localized
    /// "Home.ActiveUsers" text, and an empty list gives the separate "Home.ActiveUsersZero" text.
    /// The same list instance is then handed to ConnectedUserList before it redraws.
    /// </summary>
    public void SetUserList(List<string> userNames)
    {
        string userString = string.Empty; 
        int i = 0;

        foreach (string name in userNames)
        {
            userString += "-" + name + "\n";
            i++;
        }
        if(i == 0)
        {
            ActiveUser.text = LanguageManager.Instance.GetTextValue("Home.ActiveUsersZero");
        }
        else
            ActiveUser.text = i.ToString() + " " + LanguageManager.Instance.GetTextValue("Home.ActiveUsers");
        btnJoin.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("Home.Connect");
        ConnectedUserList.userNames = userNames;
        ConnectedUserList.Refresh();
    }

    public void onClickJoin()
    {
        // LoadSceneMode.Single replaces the loaded scenes. Storing the operation is what lets
        // Update start tracking progress.
        asyncOperation = SceneManager.LoadSceneAsync(currentMetaverseProperties.SceneName, LoadSceneMode.Single);

        btnJoin.gameObject.SetActive(false);
        lblLoading.gameObject.SetActive(true);
        lblLoading.text = "Prepairing " + MetaverseName.text + "...";
        barProgress.gameObject.SetActive(true);
    }
}
