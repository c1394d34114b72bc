/*
 * Fades a full-screen Image by changing its alpha in Update. The component turns itself off when
 * idle, so StartFadeIn or StartFadeOut must re-enable it to animate. Fading in adds FadeSpeed/2
 * per frame until alpha reaches 1. Fading out subtracts FadeSpeed*2 per frame until alpha reaches
 * 0, then hides the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {

	public Image Fader;
	public float FadeSpeed = 0.1f;
	
	public bool FadingIn;
	public bool FadingOut;
	public bool StartFadedIn;
	public bool StartWithFadeOut = true;
	public bool FadingInDone;
	public bool FadingOutDone;
	Color FC;

    public bool ShowAds = true;

    void Start ()
	{
		// The component is disabled first so Update runs only for a requested fade; StartFadeOut
		// below turns it back on.
		this.enabled = false;
		FC = Fader.color;
		FC.a = 0f;

		if (StartWithFadeOut) {
			// Starting at 0.99 with the default FadeSpeed of 0.1, alpha drops 0.2 per frame and
			// reaches zero on the fifth frame.
			FC.a = 0.99f;
			Fader.color = FC;
			StartFadeOut ();
		}

		if (StartFadedIn) {
			FC.a = 0.99f;
			Fader.color = FC;
		}

		Fader.color = FC;
	}

	public void StartFadeIn ()
	{
		FadingIn = true;
		FadingOut = false;
		FadingInDone = false;
		FadingOutDone = false;
		Fader.enabled = true;
		this.enabled = true;
	}

	public void StartFadeOut ()
	{
		FadingIn = false;
		FadingOut = true;
		FadingInDone = false;
		FadingOutDone = false;
		Fader.enabled = true;
		this.enabled = true;
	}
	
	public void SetAlphaZero ()
	{
		FC = Fader.color;
		FC.a = 0f;
		Fader.color = FC;
		FadingOutDone = true;
		FadingIn = false;
		FadingOut = false;
		Fader.enabled = false;
		this.enabled = false;
	}
	
	void Update ()
	{
		
		FC = Fader.color;
		if (FadingIn)
			FC.a += FadeSpeed / 2f;
		if (FadingOut)
			FC.a -= FadeSpeed * 2f;
		
		Fader.color = FC;
		
		if (FC.a <= 0f && FadingOut) {
			FadingOutDone = true;
			FadingIn = false;
			FadingOut = false;
			Fader.enabled = false;

			this.enabled = false;
		}
		
		// A finished fade-in leaves the Image enabled at full alpha.
		if (FC.a >= 1f && FadingIn) {
			FadingInDone = true;
			FadingIn = false;
			FadingOut = false;
			this.enabled = false;
		}

	}

    public void ShowAdvertisement()
    {
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.LoadAd();
        }
    }
}
