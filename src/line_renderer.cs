/*
 * Handles drag-to-select word play on a letter grid. A press drops a small circle collider at the
 * pointer, and if the static collision flag reports a hit, a two-point line starts there; holding
 * moves its end, and releasing snaps the end to a letter and spells a word from highlightedChar. A
 * match is removed from arrayOfWords, counted and coloured in the grid, while a miss destroys the
 * line and plays an error sound. When the found count reaches the length of wordGrid.wordArray,
 * the level complete panel, sound and animations switch on. State is shared through static fields
 * here and on checkCollsion.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class line_renderer : MonoBehaviour
{
    /// <summary>
    /// Null between drags; the release and hold branches of Update only run while a line exists.
    /// </summary>
    private LineRenderer line;
    private Vector3 mousePos;
    private Vector3 startPos;
    private Vector3 endPos;
    public Material material;
    /// <summary>
    /// currLines and currColl are counters that give each new line and collider a distinct name.
    /// </summary>
    private int currLines, currColl, arraySize;
    private GameObject Line_Coll;
    private bool checkWord;
    /// <summary>
    /// Filled with 32 colours by ColorInitialize_Fun; randomColorIndex picks one of slots 0 to 31.
    /// </summary>
    public Color32[] LineCompleteColor;
    private int randomColorIndex;
    private int wordFounds;
    private string word = string.Empty;
    private GameObject panel;
    private int grid;
    private wordGrid wordgrid;
    public  List<string> arrayOfWords = new List<string>();
    /// <summary>
    /// Static, so other scripts can reach it; only the first character of each entry is used, and
    /// it is cleared after every release.
    /// </summary>
    public static List<string> highlightedChar = new List<string>();
    private float lineWidth, lineRadius;
    public static bool levelcomplete = false;
    public static bool collision = false;
    public Animation CircleAnimaton;
    public Animation trumpetAnim;
    private GameObject Rays,Trumpet;
    private AudioSource levelwin;
    List<int> randomColors = new List<int>();
    private AudioClip lineComplete, lineError;
    private GameObject sounds;
    void Start()
    {
        //Setting Grid Value 
        grid = passGrid.grid;
        wordgrid = GameObject.Find("wordGrid").GetComponent<wordGrid>();

        //Anim
        panel = GameObject.Find("LevelComplete");
        Trumpet = GameObject.Find("trumpetPanel");
        Rays = GameObject.Find("Ray");
        sounds = GameObject.Find("GameSounds");
        CircleAnimaton = Rays.gameObject.GetComponent<Animation>();
        CircleAnimaton.enabled = false;
        lineError = Resources.Load<AudioClip>("wrong word");
        lineComplete = Resources.Load<AudioClip>("word complete line");

        trumpetAnim = Trumpet.gameObject.GetComponent<Animation>();
        trumpetAnim.enabled = false;
        levelwin = Trumpet.GetComponent<AudioSource>();
        levelwin.enabled = false;
     
                panel.SetActive(false);
        ColorInitialize_Fun();
        // Statics keep their values across scene loads, so the completion flag is reset here for
        // the new level.
        line_renderer.levelcomplete = false;
        Time.timeScale = 1;
        // Random.Range with int bounds excludes the upper bound, giving 0 to 31 to match the 32
        // colours.
        randomColorIndex = Random.Range(0, 32);
        randomColors.Add(randomColorIndex);
        // The word list is copied one second later rather than in Start; until it runs,
        // arrayOfWords is empty and no drag can match.
        Invoke("wordArryInvoke", 1);
     
    }

    void wordArryInvoke()
    {
        foreach (var item in wordGrid.wordArray)
        {
            arrayOfWords.Add(item);
        }

    }



    void Update()
    {

        // A press, a release and a hold are checked in that order; release and hold only count
        // while a line is being drawn.
        if (Input.GetMouseButtonDown(0))
        {
            OnTouchBegin();
        }
        else if (Input.GetMouseButtonUp(0) && line)
        {
            OnTouchEnded();

            // Entries "C", "A", "T" spell "CAT"; any characters after the first in an entry are
            // ignored.
            foreach (var character in highlightedChar)
            {
                word = word + character[0];
            }

            // Removing the matched entry stops the same word from being counted twice; the loop
            // stops at the first match.
            for (int i = 0; i < arrayOfWords.Count; i++)
            {
                if (word.Equals(arrayOfWords[i]))
                {
                    checkWord = true;
                    arrayOfWords.RemoveAt(i);
                    wordFounds++;

                    //Play Sound

                    sounds.GetComponent<AudioSource>().clip = lineComplete;
                    sounds.GetComponent<AudioSource>().enabled = true;
                    sounds.GetComponent<AudioSource>().Play();

                    checkCollsion.firstWordFound = false;
                    // The colour is the one chosen for this line in createLine, so the grid
                    // letters match the drawn line.
                    wordgrid.colorTheSearchedWord(word, LineCompleteColor[randomColorIndex]);
                    if (checkCollsion.firstWord != null || checkCollsion.lastWord != null)
                    {
                        checkCollsion.firstWord = null;
                        checkCollsion.lastWord = null;
                    }
                    break;
                }
                else
                {
                    checkWord = false;
                }
            }
            print(wordFounds);

            // For a level with 8 words, the eighth match makes wordFounds equal 8 and ends the
            // level.
            if (wordFounds == wordGrid.wordArray.Length)
            {
                levelcomplete = true;
                Grid.timeChecker = true;
                panel.SetActive(true);

                //Level Complete Sound Play Level Audio Listener
                levelwin.enabled = true;
                levelwin.Play();

                //Circle Animation
                CircleAnimaton.enabled = true;
                trumpetAnim.enabled = true;

            }



            // A found word keeps its line on screen; otherwise the line just finished is
            // destroyed.
            if (checkWord)
            {
                highlightedChar.Clear();
                word = string.Empty;
                

            }
            else
            {
                highlightedChar.Clear();
                word = string.Empty;
                // OnTouchEnded has already advanced currLines, so DestroyLine finds this line as
                // number currLines minus one.
                DestroyLine();

                //Play Sound
                    sounds.GetComponent<AudioSource>().clip = lineError;
                    sounds.GetComponent<AudioSource>().enabled = true;
                    sounds.GetComponent<AudioSource>().Play();
        

                if (checkCollsion.firstWord != null || checkCollsion.lastWord != null)
                {
                    checkCollsion.firstWord = null;
                }
                randomColorIndex = randomColorIndex - 1;

            }
        }
        else if (Input.GetMouseButton(0) && line)
        {


            for (int i = 0; i < arrayOfWords.Count; i++)
            {
                if (word.Equals(arrayOfWords[i]))
                {
                    checkWord = true;
                    arrayOfWords.RemoveAt(i);
                    wordFounds++;
                    checkCollsion.firstWordFound = false;
                    wordgrid.colorTheSearchedWord(word, LineCompleteColor[randomColorIndex]);
                    break;
                }
                else
                {
                    checkWord = false;
                }
            }
            // While held, the end point follows the pointer every frame.
            OnTouchMoved();
        }
    }


    void OnTouchBegin()
    {
        // A second press while a line already exists is ignored.
        if (line == null)
        {

            // CreateCircleCollider leaves the collider it makes in Line_Coll.
            CreateCircleCollider();
            // With no parent yet, localPosition is the world position under the pointer.
            Line_Coll.transform.localPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // A line is only started when the collider reports touching a letter; otherwise the
            // drag draws nothing and the collider is removed.
            if (collision)
            {
                createLine();
                mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The z value is zeroed so the line lies in the 2D plane.
                mousePos = new Vector3(mousePos.x, mousePos.y, 0);
                // Parenting the collider to the line means destroying the line also removes the
                // collider.
                Line_Coll.transform.parent = line.transform;


                if (checkCollsion.firstWord != null)
                {
                    startPos = checkCollsion.firstWord.transform.position;
                }
                else
                {
                    startPos = mousePos;
                }

                // Both points start equal, so the line begins with zero length until the pointer
                // moves.
                line.SetPosition(0, startPos);
                line.SetPosition(1, startPos);

            }
            else
            {
                Destroy(Line_Coll);
            }
        }
    }

    void OnTouchEnded()
    {
        Line_Coll.transform.parent = line.transform;
        Line_Coll.transform.localPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos = new Vector3(mousePos.x, mousePos.y, 0);

        // The end snaps to the last letter touched; without one it falls back to the first letter,
        // collapsing the line to that point, so firstWord must be set here.
        if (checkCollsion.lastWord != null)
        {
            endPos = checkCollsion.lastWord.transform.position;
        }
        else
        {
            endPos = checkCollsion.firstWord.transform.position;
        }
        line.SetPosition(1, endPos);
        // The collider is switched off so it stops touching letters after the drag ends.
        Line_Coll.SetActive(false);

        // Clearing line makes Update skip the release and hold branches until the next press.
        line = null;
        collision = false;
        // Advances so the next line uses a new name; DestroyLine relies on this being one past the
        // last line.
        currLines++;
    }

    void OnTouchMoved()
    {
        Line_Coll.transform.localPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);


        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos = new Vector3(mousePos.x, mousePos.y, 0);
        line.SetPosition(1, mousePos);


    }

    void ColorInitialize_Fun()
    {
        // Each slot holds RGBA bytes; some alphas are below 255, so those lines draw
        // semi-transparent.
        LineCompleteColor = new Color32[32];
        LineCompleteColor[0] = new Color32(128, 0, 128, 255); //Purple
        LineCompleteColor[1] = new Color32(0, 0, 255, 100);  //Blue
        LineCompleteColor[2] = new Color32(0, 128, 0, 255);  //Green
        LineCompleteColor[3] = new Color32(128, 128, 00, 100); //Olive
        LineCompleteColor[4] = new Color32(255, 178, 102, 255); //Copper 
        LineCompleteColor[5] = new Color32(255, 204, 204, 100);//Pink 
        LineCompleteColor[6] = new Color32(128, 128, 128, 255);  //Grey
        LineCompleteColor[7] = new Color32(153, 0, 153, 255);  //Orchild//153 UIColor(red:0.6, green:0, blue:0.6, alpha:1) purle copy
        LineCompleteColor[8] = new Color32(51, 255, 255, 100);  //light cyan UIColor(red:0.2, green:1.0, blue:1.0, alpha:1)  blue copy
        LineCompleteColor[9] = new Color32(102, 102, 0, 255);  //Dark Yellow
        LineCompleteColor[10] = new Color32(0, 128, 0, 100);  //Green Copy 
        LineCompleteColor[11] = new Color32(128, 128, 0, 255); //Olive Copy
        LineCompleteColor[12] = new Color32(186, 85, 211, 255);//Light Purple
        LineCompleteColor[13] = new Color32(255, 0, 0, 255);   //Red
        LineCompleteColor[14] = new Color32(165, 42, 42, 255);  //Dark Brown
        LineCompleteColor[15] = new Color32(255, 160, 122, 255); //Light Salmon
        LineCompleteColor[16] = new Color32(160, 128, 0, 255); //Moss Grey
        LineCompleteColor[17] = new Color32(165, 42, 42, 255);  //Dark Lemon UIColor(red:0.65, green:0.16, blue:0.16, alpha:1) brown copy
        LineCompleteColor[18] = new Color32(238, 232, 170, 255); //Light Yellow
        LineCompleteColor[19] = new Color32(154, 205, 50, 255);//Green Bold
        LineCompleteColor[20] = new Color32(50, 205, 50, 255);  //Lime
        LineCompleteColor[21] = new Color32(47, 79, 79, 255);  //dim grey
        LineCompleteColor[22] = new Color32(205, 92, 92, 255); //indianRed
        LineCompleteColor[23] = new Color32(148, 0, 211, 150); //Dark Purple
        LineCompleteColor[24] = new Color32(218, 112, 114, 255); //orchid 
        LineCompleteColor[25] = new Color32(105, 105, 105, 255); //dim gray copy
        LineCompleteColor[26] = new Color32(0, 128, 0, 255);    //green copy
        LineCompleteColor[27] = new Color32(240, 255, 255, 255); //azhur copy
        LineCompleteColor[28] = new Color32(216, 91, 216, 255);
        LineCompleteColor[29] = new Color32(100, 149, 140, 255); // cornflower blue
        LineCompleteColor[30] = new Color32(46, 139, 87, 255); // seagreen
        LineCompleteColor[31] = new Color32(250, 128, 114, 255); // salmon


    }


    /// <summary>
    /// A new collider is made for every press and named with the running counter, so names stay
    /// distinct.
    /// </summary>
    void CreateCircleCollider()
    {
        Line_Coll = new GameObject("line_coll" + currColl);
        currColl++;
        CircleCollider2D collider = Line_Coll.AddComponent<CircleCollider2D>();

        switch (grid)
        {
            case 6:
                lineRadius = 0.26f;
                break;
            case 9:
                lineRadius = 0.23f;
                break;
            case 12:
                lineRadius = 0.16f;
                break;
            case 15:
                lineRadius = 0.15f;
                break;
            default:
                // For any other grid value, lineRadius keeps its previous value, which starts as
                // 0.
                break;

        }
        collider.radius = lineRadius;
    }

    void createLine()
    {
        // Picks the colour slot for this line; the same index is later used to colour the found
        // word.
        randomColorIndex = Random.Range(0, 32);


        for (int j = 0; j < randomColors.Count; j++)
        {
            print(randomColors[j] + "..........." + randomColorIndex);

            if (randomColors.Equals(randomColorIndex))
            {
                randomColorIndex = Random.Range(0, 32);
                randomColors.Add(randomColorIndex);
            }
        }


        // Each line is its own GameObject named "Line" plus the counter, which is how DestroyLine
        // finds it again.
        line = new GameObject("Line" + currLines).AddComponent<LineRenderer>();
        // A fresh material is made per line, and the field keeps only the newest, which
        // DestroyLine destroys.
        material = new Material(Shader.Find("Sprites/Default"));
        material.color = LineCompleteColor[randomColorIndex];

        line.GetComponent<Renderer>().material = material;

        // Twelve cap vertices round off both ends of the line.
        line.numCapVertices = 12;
        line.SetVertexCount(2);

        //Diffrent Grid Diffrent Line Width and collier radius and condition to check the collision
        switch (grid)
        {
            case 6:
                lineWidth = .5f;
                break;
            case 9:
                lineWidth = .4f;
                break;
            case 12:
                lineWidth = .3f;
                break;
            case 15:
                lineWidth = .2f;
                break;
            // As with the radius, an unlisted grid value leaves the previous width in place.
            default:
                break;


        }
        line.SetWidth(lineWidth, lineWidth);
        line.useWorldSpace = true;


    }

    /// <summary>
    /// Fits a thin box collider along the segment from startPos to endPos, centred on its midpoint
    /// and rotated to match its slope.
    /// </summary>
    void addColliderToLine()
    {
        BoxCollider2D collider = line.gameObject.AddComponent<BoxCollider2D>();
        collider.offset = new Vector2(0, 0);

        float lineLength = Vector3.Distance(startPos,
                                             endPos);
     
        // The box is one unit shorter than the segment between the two letters.
        collider.size = new Vector3(lineLength-1,
                                    0.1f, 1f);
        Vector3 midPoint = (startPos + endPos) / 2;
        collider.transform.position = midPoint;

        //line angle
        float angle = (Mathf.Abs(startPos.y - endPos.y) /
                       Mathf.Abs(startPos.x - endPos.x));
        // Start (2,0) and end (0,2) rise to the left, so the sign flips and the angle becomes -45
        // degrees; start (0,0) and end (2,2) stays +45.
        if ((startPos.y < endPos.y && startPos.x > endPos.x) ||
            (endPos.y < startPos.y && endPos.x > startPos.x))
        {
            angle *= -1;
        }

        // A vertical segment divides by zero, giving infinity, and the arctangent of that is 90
        // degrees.
        angle = Mathf.Rad2Deg * Mathf.Atan(angle);

        collider.transform.Rotate(0, 0, angle);
        collider.transform.localScale = new Vector3((line.transform.localScale.x +(0.4f)), 
                                                    (line.transform.localScale.y+(3.5f)),
                                                    (line.transform.localScale.z));
    }

    void DestroyLine()
    {
        // One less than currLines is the number of the line most recently finished.
        int d = currLines - 1;
        GameObject destroy = GameObject.Find("Line" + d);
        Destroy(destroy.gameObject);
        Destroy(material);
    }
    
}
