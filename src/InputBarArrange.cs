/*
 * Enlarges a grid of buttons when Ad.isHideBannerView is set or an OnAdLeavingApplication callback
 * fires. Start subscribes to the banner's event and shrinks cells to 70 on wide screens; the
 * callbacks only set trigger, and FixedUpdate turns that flag or Ad.isHideBannerView into a ToBig
 * call guarded by isApplyed. ToBig switches the grid to five fixed columns of 100-unit cells,
 * stretches the bar over the bottom 30% of its parent, resets every ButtonShakeAnimate child, and
 * destroys and clears Ad.bannerView and Ad.interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
public class InputBarArrange : MonoBehaviour
{
    public static InputBarArrange Instance;
    bool trigger;
    bool isApplyed;
    void Start()
    {
        Instance = this;

		if (Ad.bannerView != null) 
		{
			Ad.bannerView.OnAdLeavingApplication += BannerView_OnAdLeavingApplication;
		}

		if (Ad.isHideBannerView)
		{
			ToBig ();
		}

        // Width over height; a 1080 by 1920 screen gives 0.5625, so the smaller cells apply only
        // when width exceeds 0.7 of height.
        double rp = 1.0 * Screen.width / Screen.height;
        if (rp > 0.7)
        {
            GetComponent<GridLayoutGroup>().cellSize = new Vector2(70, 70);
        }

    }

    public void Interstitial_OnAdLeavingApplication(object sender, System.EventArgs e)
    {
        print("trigger************************** Interstitial_OnAdLeavingApplication");
        // Only a flag is set here; the layout change itself waits for FixedUpdate.
        trigger = true;

    }

    void BannerView_OnAdLeavingApplication(object sender, System.EventArgs e)
    {
        print("trigger**************************BannerView_OnAdLeavingApplication");
        trigger = true;
    }

    public void ToBig()
    {
        print("ToBigCall");
        GridLayoutGroup g = GetComponent<GridLayoutGroup>();
        g.cellSize = new Vector2(100, 100);
        g.padding = new RectOffset(0, 0, 6, 6);
        g.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        g.constraintCount = 5;
        (transform as RectTransform).anchorMin = new Vector2(0, 0);//left down
        (transform as RectTransform).anchorMax = new Vector2(1, 0.3f);
        ButtonShakeAnimate[] buttons = GetComponentsInChildren<ButtonShakeAnimate>();
        foreach (var item in buttons)
        {
            item.Reset();

        }

		if (Ad.bannerView != null) {
			Ad.bannerView.Destroy ();
			// Clearing the static reference keeps later checks from reaching the destroyed object.
			Ad.bannerView = null;
		}
		if (Ad.interstitial != null) {
			Ad.interstitial.Destroy();
			Ad.interstitial = null;
		}
    }

    void FixedUpdate()
    {

		if (Ad.isHideBannerView && !isApplyed) {
			isApplyed = true;
			ToBig ();
		}

        if (!isApplyed && trigger)
        {
            isApplyed = true;
            ToBig();
        }
    }
}
