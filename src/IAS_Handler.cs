/*
 * Shows an ad banner texture from IAS_Manager on a UITexture and opens the ad's URL when the
 * banner is clicked. backscreen_ad decides which readiness flag and ad set apply, and bannerID
 * selects the banner.
 */
using UnityEngine;

public class IAS_Handler : MonoBase
{

    public int bannerID;
    public bool backscreen_ad;
    
    private bool textureSet = false;
    private UITexture SelfUITex;
    private float StoredLastBannerUpdateTime;
	
    public void Awake() 
    {
        SelfUITex = GetComponent<UITexture>();        
    }

    
    /// <summary>
    /// True only when a manager instance exists and the ready flag that matches backscreen_ad is
    /// set.
    /// </summary>
    private bool isReady
    {
        get
        {
            return IAS_Manager.Instance != null && ((backscreen_ad && IAS_Manager.Instance.Backscreen_IASReady) || (!backscreen_ad && IAS_Manager.Instance.Main_IASReady));
        }
    }
    
    void OnEnable()
    {
        LoadTexture();
    }   
    
    void Update()
    {       
        if(IAS_Manager.Instance != null && isReady)
        {
            // A manager update newer than the last successful load clears textureSet, so the
            // texture is fetched again; MainLastUpdated is compared for both kinds of ad.
            if(IAS_Manager.Instance.MainLastUpdated > StoredLastBannerUpdateTime)
            {
                textureSet = false;
            }                  
        }  
                                  
        // LoadTexture is retried every frame until a texture has been assigned.
        if(textureSet == false)
        {
            LoadTexture();
        }    
    }

    /// <summary>
    /// Asks the manager to reset banners for this id and forces a reload on the next Update.
    /// </summary>
    public void unset() 
    {
        IAS_Manager.Instance.ResetMainBanners(bannerID);
        textureSet = false;
    }
   
    private void LoadTexture()
    {                                             
        if(SelfUITex == null) 
        {
            SelfUITex = GetComponent<UITexture>();
        }
        
        if(!isReady)
        {
            return;
        }
        
        // textureSet stays false when no texture comes back, which keeps Update retrying.
        if(SelfUITex != null && IAS_Manager.Instance.GetAdTexture(bannerID, backscreen_ad) != null)
        {
            SelfUITex.mainTexture = IAS_Manager.Instance.GetAdTexture(bannerID, backscreen_ad);
            StoredLastBannerUpdateTime = Time.time;
            textureSet = true;
        }
    }    

    void OnClick()   
    {                                    
        string adURL = IAS_Manager.Instance.GetAdURL(bannerID, backscreen_ad);
        
        Debug.Log ("click " + adURL);
        if( (backscreen_ad && !IAS_Manager.Instance.Backscreen_IASReady) || (!backscreen_ad && !IAS_Manager.Instance.Main_IASReady) ) 
        {    
            return;    
        }    
        string url = IAS_Manager.Instance.GetAdURL(bannerID, backscreen_ad);    
        //NOTE: log event
        GoogleAnalytics.Instance.LogEvent("IAS_" + IAS_Manager.Instance.BundleID + " " + (backscreen_ad ? "(backscreen)" : "(main)"),url.Replace("amzn://apps/android?p=",string.Empty),0); 
       
        // Only a non-empty URL is opened.
        if(url != string.Empty) 
        {
            Application.OpenURL(url);    
        }
    }
}
