/*
 * Counts similar objects in the back camera feed and finds where each one is. Once the feed
 * reports a usable size, Init fits the background image to the canvas and works out crop margins
 * and a sampling step. After that, Update starts the Calculs coroutine whenever no run is in
 * progress. Calculs sorts the sampled pixels into colour regions, merging two touching regions
 * when their mean colours match, and then counts the samples in each region. It drops the largest
 * region, groups the rest by similar colour and size, and publishes the count and centroids of the
 * group with the most regions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Display reads PositionsObjets and Nb_Objets1 through this reference.
    /// </summary>
    public static Counter Instance { get; set; }

    public RawImage Background;
    public RectTransform Canvas;
    public Slider SliderTolerance;
    /// <summary>
    /// Target number of samples along the texture side that lies along the screen height; Init
    /// turns it into the step Pas.
    /// </summary>
    public int HeightResolution;

    /// <summary>
    /// TempsCalculsMax is the seconds of work Calculs does before yielding to the next frame.
    /// ToleranceCouleurPixel is the per-channel percent allowed when matching a pixel to a region.
    /// ToleranceTailleObjets is the percent size spread allowed when grouping regions.
    /// </summary>
    public float TempsCalculsMax, Seuil, ToleranceCouleurPixel, ToleranceTailleObjets;

    /// <summary>
    /// Centroids in texture pixel coordinates, one per region of the largest group; Calculs
    /// replaces this list on each run.
    /// </summary>
    public List<Vector2> PositionsObjets;
    /// <summary>
    /// Number of regions in the group with the most members, or 0 when no group qualifies.
    /// </summary>
    public int Nb_Objets1;

    private WebCamTexture TextureCam;
    private float Tolerance;
    /// <summary>
    /// RognageX and RognageY are the texture columns and rows skipped on each side. Pas is the
    /// sampling step in texture pixels used by every loop in Calculs.
    /// </summary>
    private int RognageX, RognageY, Pas;
    /// <summary>
    /// CalculsEnCours is true while a Calculs coroutine runs, so Update never starts a second one.
    /// </summary>
    private bool IsMirrored, CalculsEnCours, IsInit;

    public void Awake()
    {
        Instance = this;
    }

    void Init()
    {
        // IsInit is set before the camera check, so Init runs only once even when it returns
        // early.
        IsInit = true;
        Background.GetComponent<RawImage>().enabled = true;
        TextureCam = PhoneCamera.Instance.BackCam;
        Background.texture = TextureCam;

        if (!PhoneCamera.Instance.CamAvailable) return;

        // IsMirrored turns true for a vertically mirrored feed and on every iPhone; nothing in
        // this class sets it back to false.
        if (PhoneCamera.Instance.BackCam.videoVerticallyMirrored || Application.platform == RuntimePlatform.IPhonePlayer) IsMirrored = true;
        if (IsMirrored) Background.rectTransform.localScale = new Vector3(1f, -1f, 1f);

        // The image is turned by minus the feed's rotation so the picture appears upright. At 0 or
        // ±180 degrees the texture width runs across the screen; any other angle swaps the sides.
        int OrientationCameraAngleProche90 = -PhoneCamera.Instance.BackCam.videoRotationAngle;
        Background.rectTransform.localEulerAngles = new Vector3(0, 0, OrientationCameraAngleProche90);

        if (OrientationCameraAngleProche90 == 0 || OrientationCameraAngleProche90 == 180 || OrientationCameraAngleProche90 == -180)
        {
            print("coucou");
            float ratio = (float)TextureCam.height / (float)TextureCam.width;
            float ratioe = (float)Screen.height / (float)Screen.width;

            if (ratioe >= ratio)
            {
                // When the screen is relatively taller than the feed, the image fills the canvas
                // height and overflows sideways. RognageX then skips the columns outside the
                // screen. Example: a 640x480 texture gives ratio 0.75; a 1080x2340 screen gives
                // ratioe 2.17. RognageX = round((640 - 480/2.17)/2) = 209.
                Background.rectTransform.sizeDelta = new Vector2(Canvas.rect.height / ratio, Canvas.rect.height);
                RognageX = Mathf.RoundToInt((TextureCam.width - (TextureCam.height / ratioe)) / 2);
                RognageY = 0;
            }
            else if (ratioe < ratio)
            {
                // Otherwise the image fills the canvas width and RognageY skips the rows beyond
                // the screen height. Example: 640x480 on a 1920x1080 screen gives ratioe 0.5625
                // and RognageY = (480 - 640*0.5625)/2 = 60.
                Background.rectTransform.sizeDelta = new Vector2(Canvas.rect.width, Canvas.rect.width * ratio);
                RognageX = 0;
                RognageY = Mathf.RoundToInt((TextureCam.height - (TextureCam.width * ratioe)) / 2);
            }
            // Integer division, so a 720-row texture with HeightResolution 144 gives Pas 5. When
            // the texture is smaller on either side, every pixel is sampled.
            if (HeightResolution < TextureCam.height && HeightResolution < TextureCam.width) Pas = TextureCam.height / HeightResolution;
            else Pas = 1;
        }
        else
        {
            // The rotated feed has its width along the screen height, so the ratio is inverted and
            // the sizeDelta sides are swapped.
            float ratio = (float)TextureCam.width / (float)TextureCam.height;
            float ratioe = (float)Screen.height / (float)Screen.width;

            if (ratioe >= ratio)
            {
                Background.rectTransform.sizeDelta = new Vector2(Canvas.rect.height, Canvas.rect.height / ratio);
                // Example: a 1280x720 texture turned 90 degrees on a 1080x2340 screen gives ratio
                // 1.78 and ratioe 2.17. RognageY = round((720 - 1280/2.17)/2) = 65. With
                // HeightResolution 144, Pas = 1280/144 = 8.
                RognageY = Mathf.RoundToInt((TextureCam.height - (TextureCam.width / ratioe)) / 2);
                RognageX = 0;

            }
            else if (ratioe < ratio)
            {
                Background.rectTransform.sizeDelta = new Vector2(Canvas.rect.width * ratio, Canvas.rect.width);
                RognageY = 0;
                RognageX = Mathf.RoundToInt((TextureCam.width - (TextureCam.height * ratioe)) / 2);
            }
            if (HeightResolution < TextureCam.height && HeightResolution < TextureCam.width) Pas = TextureCam.width / HeightResolution;
            else Pas = 1;
        }
        // A negative HeightResolution gives a negative step; it is reset to 1 so the loops in
        // Calculs still advance.
        if (Pas <= 0) Pas = 1;
    }

    void Update()
    {
        // Init waits until the back camera reports a height above 50, so ratios and margins use
        // the feed's real frame size.
        if (!IsInit && PhoneCamera.Instance.BackCam.height > 50) Init();

        // Read every frame, but only the grouping stage of Calculs uses it, as a per-channel
        // percent like ToleranceCouleurPixel.
        Tolerance = SliderTolerance.value;

        // The next run starts on the first Update after the previous run clears CalculsEnCours.
        if (!CalculsEnCours && IsInit)
        {
            StartCoroutine(Calculs(TextureCam));
        }
    }

    /// <summary>
    /// Works in passes over the cropped, stepped grid: labelling, resolving labels and counting
    /// samples, grouping regions, then centroids of the winning group.
    /// </summary>
    IEnumerator Calculs(WebCamTexture TextureInput)
    {
        CalculsEnCours = true;
        float tps1 = Time.realtimeSinceStartup;

        // ComptageArray holds each sample's label as assigned during labelling. ArrayObjets holds
        // the final label after all merges.
        int[,] ComptageArray = new int[TextureInput.width, TextureInput.height];
        int[,] ArrayObjets = new int[TextureInput.width, TextureInput.height];
        int NumObjet = 1;
        // ListeObjets maps a stored label to its current label. Entry 0 maps to 0, and each new
        // label k is appended at index k. A merge rewrites every entry holding the old label, so a
        // single lookup always gives the current label.
        List<int> ListeObjets = new List<int>();
        // Indexed by label: xyz is the region's mean colour and w its sample count. Entry 0 starts
        // with count 0, so the first sample's colour replaces it outright.
        List<Vector4> ColorMoyParFamille = new List<Vector4>();
        ListeObjets.Add(0);
        ColorMoyParFamille.Add(new Vector4(0, 0, 0, 0));


        for (int x = RognageX; x < TextureInput.width - RognageX; x += Pas)
        {
            for (int y = RognageY; y < TextureInput.height - RognageY; y += Pas)
            {
                // Once the time budget is used, the coroutine yields one frame and restarts the
                // clock.
                if (Time.realtimeSinceStartup - tps1 > TempsCalculsMax)
                {
                    yield return null;
                    tps1 = Time.realtimeSinceStartup;
                }
                Color CurrentColor = TextureInput.GetPixel(x, y);
                // The array is new on each run, so this cell is still 0 and both labels start as
                // 0.
                int Famillepixel1 = ListeObjets[ComptageArray[x, y]];
                int Famillepixel2 = ListeObjets[ComptageArray[x, y]];
                Color Color1 = CurrentColor;
                Color Color2 = CurrentColor;


                // The first column and first row have no left or upper neighbour. The other
                // neighbour stands in for the missing one; the first pixel, with neither, takes its
                // own colour and label 0.
                if (x != RognageX)
                {
                    Famillepixel1 = ListeObjets[ComptageArray[x - Pas, y]];
                    // The comparison uses the mean colour of the neighbour's region, not the
                    // neighbour pixel's own colour.
                    Color1 = new Color(ColorMoyParFamille[Famillepixel1].x, ColorMoyParFamille[Famillepixel1].y, ColorMoyParFamille[Famillepixel1].z);
                }
                if (y != RognageY)
                {
                    Famillepixel2 = ListeObjets[ComptageArray[x, y - Pas]];
                    Color2 = new Color(ColorMoyParFamille[Famillepixel2].x, ColorMoyParFamille[Famillepixel2].y, ColorMoyParFamille[Famillepixel2].z);
                }
                if (x == RognageX) { Famillepixel1 = Famillepixel2; Color1 = Color2; }
                if (y == RognageY) { Famillepixel2 = Famillepixel1; Color2 = Color1; }

                if (Famillepixel1 == Famillepixel2)
                {
                    // With one region on both sides, the sample joins it if it matches that
                    // region's mean within ToleranceCouleurPixel.
                    if (IsSameColor(CurrentColor, Color1, ToleranceCouleurPixel) || IsSameColor(CurrentColor, Color2, ToleranceCouleurPixel))
                    {
                        ComptageArray[x, y] = Famillepixel1;
                        AddCouleursMoyennes(ColorMoyParFamille, Famillepixel1, CurrentColor);
                    }
                    else
                    {
                        // A new label is appended to ListeObjets and ColorMoyParFamille together,
                        // so both lists always have NumObjet entries and stay aligned.
                        ComptageArray[x, y] = NumObjet;
                        ListeObjets.Add(NumObjet);
                        Vector4 Couleur = new Vector4(CurrentColor.r, CurrentColor.g, CurrentColor.b, 1);
                        ColorMoyParFamille.Add(Couleur);
                        NumObjet += 1;
                    }

                }
                else if (Famillepixel1 != Famillepixel2)
                {
                    // When the two neighbours belong to different regions, a sample matching only
                    // one of them joins that one.
                    if (IsSameColor(CurrentColor, Color1, ToleranceCouleurPixel) && !IsSameColor(CurrentColor, Color2, ToleranceCouleurPixel))
                    {
                        ComptageArray[x, y] = Famillepixel1;
                        AddCouleursMoyennes(ColorMoyParFamille, Famillepixel1, CurrentColor);
                    }
                    else if (!IsSameColor(CurrentColor, Color1, ToleranceCouleurPixel) && IsSameColor(CurrentColor, Color2, ToleranceCouleurPixel))
                    {
                        ComptageArray[x, y] = Famillepixel2;
                        AddCouleursMoyennes(ColorMoyParFamille, Famillepixel2, CurrentColor);
                    }
                    else if (IsSameColor(CurrentColor, Color1, ToleranceCouleurPixel) && IsSameColor(CurrentColor, Color2, ToleranceCouleurPixel))
                    {
                        int NewFamilleInt;
                        // When the sample matches both, it joins the region with the smaller
                        // summed channel difference; on a tie it joins the upper neighbour's
                        // region.
                        if (DistanceCouleurs(CurrentColor, Color1) < DistanceCouleurs(CurrentColor, Color2)) NewFamilleInt = Famillepixel1;
                        else NewFamilleInt = Famillepixel2;
                        ComptageArray[x, y] = NewFamilleInt;
                        AddCouleursMoyennes(ColorMoyParFamille, NewFamilleInt, CurrentColor);

                        // If the two regions' means also match each other, the higher label is
                        // merged into the lower one.
                        if (IsSameColor(Color1, Color2, ToleranceCouleurPixel))
                        {
                            if (Famillepixel1 < Famillepixel2)
                            {
                                int srcInt = Famillepixel2;
                                int dstInt = Famillepixel1;
                                // Every entry equal to the old label is rewritten, including
                                // entries that earlier merges pointed at it.
                                while (ListeObjets.Contains(srcInt))
                                {
                                    ListeObjets[ListeObjets.IndexOf(srcInt)] = dstInt;
                                }
                                // Counts and colours are combined into the lower label; the old
                                // label's colour entry is left as it was.
                                FusionCouleursMoyennes(ColorMoyParFamille, Famillepixel2, Famillepixel1);
                            }
                            else
                            {
                                int srcInt = Famillepixel1;
                                int dstInt = Famillepixel2;
                                while (ListeObjets.Contains(srcInt))
                                {
                                    ListeObjets[ListeObjets.IndexOf(srcInt)] = dstInt;
                                }
                                FusionCouleursMoyennes(ColorMoyParFamille, Famillepixel1, Famillepixel2);
                            }
                        }
                    }
                    else
                    {
                        ComptageArray[x, y] = NumObjet;
                        ListeObjets.Add(NumObjet);
                        Vector4 Couleur = new Vector4(CurrentColor.r, CurrentColor.g, CurrentColor.b, 1);
                        ColorMoyParFamille.Add(Couleur);
                        NumObjet += 1;
                    }
                }



            }
        }

        List<int> ListeNbDePixelParObjet = new List<int>();
        ListeNbDePixelParObjet.Add(0);
        for (int x = RognageX; x < TextureInput.width - RognageX; x += Pas)
        {
            for (int y = RognageY; y < TextureInput.height - RognageY; y += Pas)
            {
                if (Time.realtimeSinceStartup - tps1 > TempsCalculsMax)
                {
                    yield return null;
                    tps1 = Time.realtimeSinceStartup;
                }
                // ArrayObjets stores the label each sample has after all merges.
                ArrayObjets[x, y] = ListeObjets[ComptageArray[x, y]];
                // Merged ids have gaps and can be above Count here, so the list is first grown up
                // to that id and each count lands at its own id.
                while (ArrayObjets[x, y] >= ListeNbDePixelParObjet.Count) ListeNbDePixelParObjet.Add(0);
                ListeNbDePixelParObjet[ArrayObjets[x, y]] += 1;
            }
        }
        int TailleMax = 0;
        int IDTailleMax = 0;
        // A strict comparison, so on a tie the lowest label counts as the largest.
        for (int i = 0; i < ListeNbDePixelParObjet.Count; i++)
        {
            if (ListeNbDePixelParObjet[i] > TailleMax)
            {
                TailleMax = ListeNbDePixelParObjet[i];
                IDTailleMax = i;
            }
        }
        // A zero count puts the largest region under the 30-sample floor, so it is left out of
        // every group.
        if (ListeNbDePixelParObjet.Count > 0) ListeNbDePixelParObjet[IDTailleMax] = 0;

        List<List<int>> GroupesObjets = new List<List<int>>();
        List<Vector3> CouleursMoyennes = new List<Vector3>();
        List<float> TaillesMoyennes = new List<float>();

        for (int i = 0; i < ListeNbDePixelParObjet.Count; i++)
        {
            int NbPixels = ListeNbDePixelParObjet[i];

            // Counts are indexed by label, and labels are below NumObjet, so i always indexes
            // ColorMoyParFamille.
            Vector3 CouleurMoyenne = new Vector3(ColorMoyParFamille[i].x, ColorMoyParFamille[i].y, ColorMoyParFamille[i].z);
            int NbGroupes = GroupesObjets.Count;
            for (int j = 0; j < NbGroupes; j++)
            {

                // Regions of 30 samples or fewer are ignored. This counts samples, not camera
                // pixels: with Pas 8, 30 samples cover about 1920 pixels. Merged-away labels have
                // a count of 0 and are skipped here too.
                if (NbPixels > 30)
                {
                    // A region joins the first group whose mean colour matches within Tolerance
                    // and whose mean size is close enough. Example: with ToleranceTailleObjets 20
                    // and a group mean of 100 samples, sizes from 80 to 120 are accepted.
                    if (IsSameColor(new Color(CouleurMoyenne.x, CouleurMoyenne.y, CouleurMoyenne.z), new Color(CouleursMoyennes[j].x, CouleursMoyennes[j].y, CouleursMoyennes[j].z), Tolerance) && NbPixels <= TaillesMoyennes[j] * (1 + ToleranceTailleObjets / 100.0f) && NbPixels >= TaillesMoyennes[j] * (1 - ToleranceTailleObjets / 100.0f))
                    {
                        GroupesObjets[j].Add(i);
                        // Running means over the group's members. Example: two members with mean
                        // size 100 plus a new one of 130 gives (100*2 + 130)/3 = 110.
                        CouleursMoyennes[j] = (CouleursMoyennes[j] * (GroupesObjets[j].Count - 1) + CouleurMoyenne) / (float)GroupesObjets[j].Count;
                        TaillesMoyennes[j] = (TaillesMoyennes[j] * (GroupesObjets[j].Count - 1) + NbPixels) / GroupesObjets[j].Count;
                        // Setting j past NbGroupes ends the search once the region has joined a
                        // group.
                        j = 100000000;
                    }
                    else if (j == NbGroupes - 1)
                    {
                        // Reached only when no group matched, so the region starts a new group.
                        GroupesObjets.Add(new List<int> { i });
                        CouleursMoyennes.Add(CouleurMoyenne);
                        TaillesMoyennes.Add(NbPixels);
                    }
                }
            }
            // With no groups yet, the inner loop does not run, so the first qualifying region
            // creates the first group here.
            if (NbGroupes == 0 && NbPixels > 30)
            {
                GroupesObjets.Add(new List<int> { i });
                CouleursMoyennes.Add(CouleurMoyenne);
                TaillesMoyennes.Add(NbPixels);
            }
        }

        List<List<int>> GroupesObjetsTries = new List<List<int>>();
        // Selection by member count, largest first; on equal counts the earlier group comes first.
        // GroupesObjetsTries[0] is the group that is counted and shown.
        while (GroupesObjets.Count > 0)
        {
            int id = 0;
            for (int i = 0; i < GroupesObjets.Count; i++)
            {
                if (GroupesObjets[i].Count > GroupesObjets[id].Count) id = i;
            }
            GroupesObjetsTries.Add(GroupesObjets[id]);
            GroupesObjets.RemoveAt(id);
        }

        // Runs parallel to PositionsObjets: x is the number of samples averaged so far, y is the
        // region's label stored as a float.
        List<Vector2> PositionsObjetsValeurEtID = new List<Vector2>();
        PositionsObjets = new List<Vector2>();
        if (GroupesObjetsTries.Count > 0)
        {
            for (int x = RognageX; x < TextureInput.width - RognageX; x += Pas)
            {
                for (int y = RognageY; y < TextureInput.height - RognageY; y += Pas)
                {
                    int NbPositionsObjet = PositionsObjets.Count;
                    // Only samples whose region belongs to the winning group add to a centroid.
                    if (GroupesObjetsTries[0].Contains(ArrayObjets[x, y]))
                    {
                        for (int i = 0; i < NbPositionsObjet; i++)
                        {
                            if (ArrayObjets[x, y] == PositionsObjetsValeurEtID[i].y)
                            {
                                // Running mean of coordinates. Example: a centroid at (10,20)
                                // built from one sample, plus a sample at (18,20), becomes (14,20)
                                // with a count of 2.
                                float PosX = (PositionsObjets[i].x * PositionsObjetsValeurEtID[i].x + x) / (PositionsObjetsValeurEtID[i].x + 1.0f);
                                float PosY = (PositionsObjets[i].y * PositionsObjetsValeurEtID[i].x + y) / (PositionsObjetsValeurEtID[i].x + 1.0f);
                                PositionsObjets[i] = new Vector2(PosX, PosY);
                                PositionsObjetsValeurEtID[i] = new Vector2(PositionsObjetsValeurEtID[i].x + 1, PositionsObjetsValeurEtID[i].y);
                                i = 100000000;
                            }
                            else if (i == NbPositionsObjet - 1)
                            {
                                // The first sample of a region not yet listed starts its centroid
                                // at its own position.
                                PositionsObjets.Add(new Vector2(x, y));
                                PositionsObjetsValeurEtID.Add(new Vector2(1, (float)ArrayObjets[x, y]));
                            }
                        }
                        if (NbPositionsObjet == 0)
                        {
                            PositionsObjets.Add(new Vector2(x, y));
                            PositionsObjetsValeurEtID.Add(new Vector2(1, (float)ArrayObjets[x, y]));
                        }
                    }
                }
            }
        }
        // When no group qualifies, nothing is counted, as PositionsObjets is left empty.
        if (GroupesObjetsTries.Count > 0) Nb_Objets1 = GroupesObjetsTries[0].Count;
        else Nb_Objets1 = 0;


        // Clearing the flag lets the next Update start a fresh run.
        CalculsEnCours = false;
    }

    /// <summary>
    /// Per-channel box test, with tolerance as a percent of the full channel range; alpha is not
    /// compared. Example: tolerance 10 gives ±0.1, so (0.5,0.5,0.5) against (0.58,0.45,0.6)
    /// matches.
    /// </summary>
    private bool IsSameColor(Color C1, Color C2, float tolerance)
    {
        float tol = tolerance / 100.0f;
        float C1rmin = C1.r - tol;
        float C1gmin = C1.g - tol;
        float C1bmin = C1.b - tol;
        float C1rmax = C1.r + tol;
        float C1gmax = C1.g + tol;
        float C1bmax = C1.b + tol;
        if (C1rmin <= C2.r && C2.r <= C1rmax)
        {
            if (C1gmin <= C2.g && C2.g <= C1gmax)
            {
                if (C1bmin <= C2.b && C2.b <= C1bmax)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sum of absolute channel differences, from 0 to 3; used only to pick between two matching
    /// regions.
    /// </summary>
    private float DistanceCouleurs(Color C1, Color C2)
    {
        Vector3 Distance = new Vector3(Mathf.Abs(C1.r - C2.r), Mathf.Abs(C1.g - C2.g), Mathf.Abs(C1.b - C2.b));
        return Distance.x + Distance.y + Distance.z;
    }

    /// <summary>
    /// Combines two regions' means weighted by their counts in w and stores the total count at
    /// DstIndex.
    /// </summary>
    private void FusionCouleursMoyennes(List<Vector4> InputList, int SrcIndex, int DstIndex) // scr = source (arrière) et dst destination (avant)
    {
        float nombreObjetsDst = InputList[DstIndex].w;
        float nombreObjetsSrc = InputList[SrcIndex].w;
        Vector3 ColoDst = new Vector3(InputList[DstIndex].x, InputList[DstIndex].y, InputList[DstIndex].z);
        Vector3 ColoSrc = new Vector3(InputList[SrcIndex].x, InputList[SrcIndex].y, InputList[SrcIndex].z);
        Vector3 NewColor = (ColoDst * nombreObjetsDst + ColoSrc * nombreObjetsSrc) / (nombreObjetsDst + nombreObjetsSrc);
        InputList[DstIndex] = new Vector4(NewColor.x, NewColor.y, NewColor.z, nombreObjetsDst + nombreObjetsSrc);
    }

    /// <summary>
    /// Adds one sample to a running mean. Example: w 3 with mean red 0.2 plus a sample with red 0.6
    /// gives (0.6 + 0.6)/4 = 0.3 and w 4.
    /// </summary>
    void AddCouleursMoyennes(List<Vector4> InputList, int DstIndex, Color Couleur)
    {
        float nombreObjetsDst = InputList[DstIndex].w;
        float nombreObjetsSrc = 1;
        Vector3 ColoDst = new Vector3(InputList[DstIndex].x, InputList[DstIndex].y, InputList[DstIndex].z);
        Vector3 ColoSrc = new Vector3(Couleur.r, Couleur.g, Couleur.b);
        Vector3 NewColor = (ColoDst * nombreObjetsDst + ColoSrc * nombreObjetsSrc) / (nombreObjetsDst + nombreObjetsSrc);
        InputList[DstIndex] = new Vector4(NewColor.x, NewColor.y, NewColor.z, nombreObjetsDst + nombreObjetsSrc);
    }

    public bool GetIsMirrored()
    {
        return IsMirrored;
    }

}
