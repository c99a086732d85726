// Stand-in for the IAS cross-promotion banner service (IAS_Manager) behind IAS_Handler. There is no
// network: it serves the banners the host hands it with SetBanner, one per slot (banner ID, and main
// or back screen).
using System.Collections.Generic;
using UnityEngine;

public class IAS_Manager
{
    class Banner
    {
        public Texture texture;
        public string url;
    }

    public static readonly IAS_Manager Instance = new IAS_Manager();

    readonly Dictionary<(int, bool), Banner> banners = new Dictionary<(int, bool), Banner>();

    public bool Main_IASReady;
    public bool Backscreen_IASReady;

    /// <summary>Game time of the last banner handed in; banners shown before it are reloaded.</summary>
    public float MainLastUpdated;

    /// <summary>The app's bundle ID, named in the click events; set by the host.</summary>
    public string BundleID = string.Empty;

    /// <summary>
    /// Host-facing: hands in the banner for a slot. It makes that kind of banner ready, and marks
    /// the banners as updated a moment after the current game time, so a banner shown this frame is
    /// reloaded on the next.
    /// </summary>
    public void SetBanner(int bannerID, bool backscreen, Texture texture, string url)
    {
        banners[(bannerID, backscreen)] = new Banner { texture = texture, url = url ?? string.Empty };
        if (backscreen)
            Backscreen_IASReady = true;
        else
            Main_IASReady = true;
        MainLastUpdated = Time.time + 0.01f;
    }

    public Texture GetAdTexture(int bannerID, bool backscreen)
    {
        return banners.TryGetValue((bannerID, backscreen), out Banner banner) ? banner.texture : null;
    }

    public string GetAdURL(int bannerID, bool backscreen)
    {
        return banners.TryGetValue((bannerID, backscreen), out Banner banner) ? banner.url : string.Empty;
    }

    /// <summary>Drops the main banner of this ID; the slot stays empty until another is handed in.</summary>
    public void ResetMainBanners(int bannerID)
    {
        banners.Remove((bannerID, false));
    }
}
