/*
 * Draws the counting results and the interface around them each frame from Counter.Instance. It
 * keeps one marker per centroid in PositionsObjets, placed by mapping texture coordinates onto the
 * background's rect, and writes the object count. A smoothed tilt angle from the accelerometer
 * counter-rotates the counter, no-ads and restore buttons. The stored ads state decides whether
 * the purchase buttons show, where the tolerance slider sits, and whether counts above 10 are
 * capped.
 */
using UnityEngine;
using UnityEngine.UI;

public class Display : MonoBehaviour
{
    public Sprite MarqueurSprite;
    public GameObject Background;
    public GameObject FondCompteur;
    public GameObject NoAds;
    public GameObject RestorePurchases;
    public GameObject BackgroundTextProVersion;
    public GameObject TextProVersion;
    public Text CompteurText;
    public int MarqueurSize;
    public float SmoothFactorAngle, SliderDecalage;

    /// <summary>
    /// Marker objects under Background, created or destroyed to match the number of centroids.
    /// </summary>
    private System.Collections.Generic.List<GameObject> Marqueurs;
    private string Device, PreviousAdsState;
    private float SliderPosHaute, SliderPosBasse;
    private float Angle;
    private bool lock1, lock2, lock3;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Marqueurs = new System.Collections.Generic.List<GameObject>();
        // The slider's starting height is the lower position; the upper one is SliderDecalage
        // above it.
        SliderPosBasse = GameObject.Find("SliderTolerance").transform.localPosition.y;
        SliderPosHaute = SliderPosBasse + SliderDecalage;
        AdsManager.Instance.ShowBannerAd();
        // Device is set only in the editor, where it blocks interstitial ads.
        if (Application.isEditor) Device = "editor";

        // On every platform except iPhone, the restore button is shifted up by 1000 units.
        if (Application.platform != RuntimePlatform.IPhonePlayer) RestorePurchases.transform.position += new Vector3(0, 1000, 0);
    }

    void Update()
    {
        #region Markers
        // Markers are kept only when there are at least two centroids; with one or none, all of
        // them are destroyed.
        if (Counter.Instance.PositionsObjets.Count > 1)
        {
            // ajoute ou enlève les marqueurs selon le nombre de marqueur nécessaire
            while (Marqueurs.Count < Counter.Instance.PositionsObjets.Count)
            {
                GameObject Marqueur = new GameObject("Marqueur");
                Marqueur.transform.localScale = new Vector3(1f, 1f, 1f);
                // Parented to Background, so the local positions set below are in its space.
                Marqueur.transform.SetParent(Background.transform);
                Marqueur.AddComponent<Image>().sprite = MarqueurSprite;
                Marqueur.GetComponent<RectTransform>().sizeDelta = new Vector2(MarqueurSize, MarqueurSize);
                Marqueurs.Add(Marqueur);
            }

            while (Marqueurs.Count > Counter.Instance.PositionsObjets.Count)
            {
                Destroy(Marqueurs[Marqueurs.Count - 1]);
                Marqueurs.RemoveAt(Marqueurs.Count - 1);
            }
        }
        else
        {
            while (Marqueurs.Count > 0)
            {
                Destroy(Marqueurs[Marqueurs.Count - 1]);
                Marqueurs.RemoveAt(Marqueurs.Count - 1);
            }
        }

        // positionne les marqueurs à l'endroit d'où il faut
        for (int i = 0; i < Marqueurs.Count; i++)
        {
            // Texture coordinates become an offset from the centre of the rect. Example: x 960 in
            // a 1280-wide feed gives 0.75 - 0.5 = 0.25, times a 1000-unit rect = 250.
            float PosX = (Counter.Instance.PositionsObjets[i].x / PhoneCamera.Instance.BackCam.width - 0.5f) * Background.GetComponent<RectTransform>().rect.width;
            float PosY = (Counter.Instance.PositionsObjets[i].y / PhoneCamera.Instance.BackCam.height - 0.5f) * Background.GetComponent<RectTransform>().rect.height;
            // On mirrored feeds the background has a y scale of -1, which flips its child markers
            // with the feed, so y is kept as it is.
            Marqueurs[i].transform.localPosition = new Vector3(PosX, PosY, 0);
        }

        // Counts of 0 or 1 are shown as "0".
        if (Counter.Instance.Nb_Objets1 > 1)
        {
            CompteurText.text = "" + Counter.Instance.Nb_Objets1;
        }
        else
        {
            CompteurText.text = "0";
        }
        #endregion

        #region Rotation
        float AccX = Input.acceleration.x;
        float AccY = Input.acceleration.y;

        // Tilt angle in degrees from gravity.
        float AngleNonFiltré = Mathf.Atan2(AccX, AccY) * Mathf.Rad2Deg;
        // DeltaAngle takes the short way round ±180, and SmoothFactorAngle is the fraction of the
        // gap closed per frame. Example: factor 0.1, Angle 170, raw -170 gives a difference of 20
        // and a new Angle of 172.
        Angle += Mathf.DeltaAngle(Angle, AngleNonFiltré) * SmoothFactorAngle;

        // Held upright in portrait, acceleration is about (0,-1), Atan2 gives 180, and these
        // elements sit at 0 degrees.
        FondCompteur.transform.eulerAngles = new Vector3(0, 0, -Angle + 180);
        NoAds.transform.eulerAngles = new Vector3(0, 0, -Angle + 180);
        RestorePurchases.transform.eulerAngles = new Vector3(0, 0, -Angle + 180);
        #endregion

        #region Ads
        // Checked every frame, so an interstitial shows as soon as one is ready, except in the
        // editor.
        if (Device != "editor" && AdsManager.Instance.IsInterstitialAdReady()) AdsManager.Instance.ShowInterstitialAd();

        // PreviousAdsState starts null while GetString returns a string, so this block runs on the
        // first frame and then only when the stored state changes.
        if (PlayerPrefs.GetString("AdsState") != PreviousAdsState)
        {
            PreviousAdsState = PlayerPrefs.GetString("AdsState");

            // lock1 and lock2 make each branch apply once per switch: the purchase buttons show
            // and the slider moves to the upper position, or the reverse.
            if (PlayerPrefs.GetString("AdsState") != "desactivate" && !lock1)
            {
                lock1 = true;
                lock2 = false;
                NoAds.GetComponent<Image>().enabled = true;
                NoAds.GetComponent<Button>().enabled = true;
                RestorePurchases.GetComponent<Image>().enabled = true;
                RestorePurchases.GetComponent<Button>().enabled = true;
                GameObject.Find("SliderTolerance").transform.localPosition = new Vector3(0, SliderPosHaute, 0);
            }
            else if (PlayerPrefs.GetString("AdsState") == "desactivate" && !lock2)
            {
                lock1 = false;
                lock2 = true;
                NoAds.GetComponent<Image>().enabled = false;
                NoAds.GetComponent<Button>().enabled = false;
                RestorePurchases.GetComponent<Image>().enabled = false;
                RestorePurchases.GetComponent<Button>().enabled = false;
                GameObject.Find("SliderTolerance").transform.localPosition = new Vector3(0, SliderPosBasse, 0);
            }
        }

        // This runs after the count text is set above, so it overrides it: while ads are not
        // deactivated, counts above 10 show as "10" with the pro-version prompt. lock3 lets the
        // prompt be hidden once when this stops holding.
        if (PlayerPrefs.GetString("AdsState") != "desactivate" && Counter.Instance.Nb_Objets1 > 10)
        {
            lock3 = false;
            CompteurText.text = "10";
            BackgroundTextProVersion.GetComponent<Image>().enabled = true;
            TextProVersion.GetComponent<Text>().enabled = true;
            TextProVersion.GetComponent<Button>().enabled = true;
        }
        else if (!lock3)
        {
            lock3 = true;
            BackgroundTextProVersion.GetComponent<Image>().enabled = false;
            TextProVersion.GetComponent<Text>().enabled = false;
            TextProVersion.GetComponent<Button>().enabled = false;
        }
        #endregion

        // Raccourcis claviers
        if (Input.GetKey("escape")) Application.Quit();
        if (Input.GetKey("s") & Input.GetKey("u") & Input.GetKey("p"))
        {
            // Deleting everything also clears AdsState, so on the next frame the ads branch runs
            // again and shows the purchase buttons.
            PlayerPrefs.DeleteAll();
            print("PlayerPrefs suprimées");
        }
    }
}
