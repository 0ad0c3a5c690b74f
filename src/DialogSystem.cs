/*
 * Plays queued dialogue lines of the form TAG:text or PREFIX_TAG:text in two portrait panels, with
 * the hero on the left and every other speaker on the right. setDialog fills the queue and zeroes
 * the timer. When a line's time runs out, Update hides both portraits, waits until both are
 * transparent and pops the next line. popText picks the speaker and duration, and updateLine
 * reveals the text letter by letter. The instance and speaker state are static, so the static
 * methods need an instance that has run Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; //<-- Deal with User Interface
using System.Text.RegularExpressions;

public class DialogSystem : MonoBehaviour
{
    public Sprite werewolfTexture;
    public Sprite vampireTexture;
    public Sprite sageTexture;
    public Sprite folkTexture;
    public Sprite furriousTexture;
    public Sprite abbadoremTexture;
    public Sprite broTexture;
    public Sprite wifeTexture;
    public Sprite ghostTexture;
    public Sprite thugTexture;

    private List<string> dialog = new List<string>();

    [Header("UI")]
    public Image leftImage;
    public Image rightImage;
    public Text leftNameText;
    public Text rightNameText;
    public Text leftText;
    public Text rightText;
    [Header("Settings")]
    [Range(0, 255)]
    public float alfa;
    public float fadingTime;
    public float timeForOneLetter;
    public float extraTime;
    public bool leftVisible;
    public bool rightVisible;
    float timer;
    float time;
    private static Hero currentHero;
    private static Image spokenImage;
    private static Text spokenText;
    private static Text spokenNameText;
    private static Sprite spokenIcon;
    private static string spokenName, spokenLine;

    private static string spokenTag;
    private static string spokenExclusiveTag;
    private static bool spokenExclusive;

    static bool skippedLine = false;

    private static bool systemMessageActive;

    void Awake()
    {
        dialogSystem = this;
        systemMessageActive = false;
        leftImage.transform.parent.gameObject.SetActive(true);
        rightImage.transform.parent.gameObject.SetActive(true);
    }

    void Start()
    {
        setVisible(leftImage, leftVisible, true);
        setVisible(rightImage, rightVisible, true);
    }

    void Update()
    {
        setVisible(leftImage, leftVisible);
        setVisible(rightImage, rightVisible);

        // Only substract time if game is running
        if (Time.timeScale > 0)
            timer -= Time.unscaledDeltaTime;
        
        if (timer <= 0)
        {
            // Hiding both panels and waiting in readyToChange for both alphas to reach 0 makes
            // each new line fade in only after the old one has fully faded out.
            leftVisible = rightVisible = false;

            if (dialog.Count > 0)
            {
                if (readyToChange())
                {
                    popText();
                }
            }
            else if (systemMessageActive)
            {
                systemMessageActive = false;
                MessageGUI.setMessage(string.Empty);
            }
        }
        updateLine();
    }

    static DialogSystem dialogSystem = null;


    [BitStrap.Button]
    private void skip()
    {
        Skip();
    }



    public static void Skip()
    {
        if (!dialogSystem || !dialogActive())
            return;

        // The first Skip only sets skippedLine, which makes updateLine show the whole line. A
        // second Skip pops the next line or, with an empty queue, ends the current one.
        if (skippedLine)
        {
            if (dialogSystem.dialog.Count > 0)
                dialogSystem.popText();
            else
                dialogSystem.timer = 0f;
        }
        else
            skippedLine = true;
    }


    public static void setDialog(string[] dialog, MindPlayer mind, bool shouldClearOldDialog = false)
    {
        // A null mind falls back to the last player that touched a win trigger; if that is missing
        // too, the other overload chooses the hero.
        if (mind == null)
            mind = OnTriggerWin.LastTriggerPlayer;

        if (mind)
            setDialog(dialog, mind.hero, shouldClearOldDialog);
        else
            setDialog(dialog, hero: null, shouldClearOldDialog: shouldClearOldDialog);
    }


    public static void setDialog(string[] dialog, Hero hero = null, bool shouldClearOldDialog = false)
    {
        systemMessageActive = true;
        if (hero == null)
            hero = MindPlayer.player1 ? MindPlayer.player1.hero : MindPlayer.player2.hero;

        currentHero = hero;

        // A null array clears the queue, shouldClearOldDialog replaces it with a copy, and
        // otherwise the lines are appended.
        if (dialog == null)
            dialogSystem.dialog.Clear();
        else if (shouldClearOldDialog)
            dialogSystem.dialog = new List<string>(dialog);
        else
            dialogSystem.dialog.AddRange(dialog);

        dialogSystem.timer = 0;
        MessageGUI.setMessage(Language.get().pressToSkip);
    }

    public static bool dialogActive()
    {
        return dialogSystem.dialog.Count > 0 || dialogSystem.timer > 0;
    }

    void setVisible(Image image, bool visible, bool instant = false)
    {
        Color c = image.color;
        // Alpha moves by alfa/255 per fadingTime seconds, so a full fade takes fadingTime: alfa
        // 255 with fadingTime 0.5 gives 2 per second. The instant case uses a huge rate that the
        // clamps below cut to 0 or the limit.
        float delta = alfa / fadingTime / 255;
        if (instant) delta = float.MaxValue / 2;
        if (!visible)
            delta *= -1;
        c.a += delta * Time.deltaTime;

        if (c.a < 0) c.a = 0;
        if (c.a > alfa / 255) c.a = alfa / 255;

        image.color = c;
    }

    bool readyToChange()
    {
        return imageReadyToChange(leftImage) && imageReadyToChange(rightImage);
    }

    bool imageReadyToChange(Image image)
    {
        return image.color.a <= 0;
    }

    void popText()
    {
        if (dialog.Count <= 0)
        {
            dialogSystem.timer = 0f;
            return;
        }

        string line = dialog[0];
        dialog.RemoveAt(0);
        // Only the text between the first and second colon is kept; a line with no colon makes
        // strings[1] throw.
        string[] strings = line.Split(":".ToCharArray()[0]);
        string tag = strings[0];
        string spokenLine = strings[1];

        string[] exclusives = tag.Split("_".ToCharArray()[0]);
        spokenExclusive = exclusives.Length > 1;
        // A prefix before an underscore, as in VAMP_HERO:..., limits the line to one hero type.
        // With a werewolf hero that line is dropped, and popText recurses to the next one.
        if (spokenExclusive)
        {
            spokenExclusiveTag = exclusives[0] + "_";
            tag = exclusives[1];

            if (shouldSkipExclusiveLine())
            {
                popText();
                return;
            }
        }
        else
        {
            spokenExclusiveTag = string.Empty;
            tag = exclusives[0];
        }

        spokenTag = tag + ":";
        

        chooseImage();
        DialogSystem.spokenLine = replaceTags(spokenLine);
        spokenText.text = "";
        spokenNameText.text = spokenName;
        // Display time is one step per letter plus extraTime: 20 letters at 0.05 s with extraTime
        // 1 give 2 s.
        time = timer = DialogSystem.spokenLine.Length * timeForOneLetter + extraTime;

        DialogSystem.skippedLine = false;
    }

    static bool shouldSkipExclusiveLine()
    {
        return (spokenExclusiveTag == "WOLF_" && currentHero.monsterID != Hero.MonsterID.werewolf) ||
                (spokenExclusiveTag == "VAMP_" && currentHero.monsterID != Hero.MonsterID.vampire);
    }

    void chooseImage()
    {
        LanguagePack l = Language.get();

        spokenImage = rightImage;
        spokenIcon = null;
        rightVisible = true;
        // Any tag other than HERO uses the right panel; an unknown tag gets no icon and keeps the
        // previous speaker name.
        switch (spokenTag)
        {
            case "HERO:":
                switch (currentHero.monsterID)
                {
                    case Hero.MonsterID.werewolf:
                        spokenIcon = werewolfTexture;
                        break;
                    case Hero.MonsterID.vampire:
                        spokenIcon = vampireTexture;
                        break;
                }

                rightVisible = false;
                spokenImage = leftImage;
                spokenName = currentHero.name;
                break;
            case "SAGE:":
                spokenIcon = sageTexture;
                spokenName = l.sage;
                break;
            case "FOLK:":
                spokenIcon = folkTexture;
                spokenName = l.folk;
                break;
            case "FURR:":
                spokenIcon = furriousTexture;
                spokenName = l.furrious;
                break;
            case "ABBA:":
                spokenIcon = abbadoremTexture;
                spokenName = l.abbaderon;
                break;
            case "BRO:":
                spokenIcon = broTexture;
                spokenName = l.vampireBro;
                break;
            case "WIFE:":
                spokenIcon = wifeTexture;
                spokenName = l.vampireWife;
                break;
            case "GHOST:":
                spokenIcon = ghostTexture;
                spokenName = l.abbaderon;
                break;
            case "THUG:":
                spokenIcon = thugTexture;
                spokenName = l.thug;
                break;
        }
        leftVisible = !rightVisible;

        spokenImage.sprite = spokenIcon;
        spokenText = rightVisible ? dialogSystem.rightText : dialogSystem.leftText;
        spokenNameText = rightVisible ? rightNameText : leftNameText;
    }

    string replaceTags(string s)
    {
        // Placeholders match case-insensitively, so <Hero> is replaced too.
        s = Regex.Replace(s, "<hero>", currentHero.name, RegexOptions.IgnoreCase);
        s = Regex.Replace(s, "<sage>", Language.get().sage, RegexOptions.IgnoreCase);
        return s;
    }

    void updateLine()
    {
        if (!spokenText)
            return;

        // Letters shown are the elapsed time divided by the per-letter time, rounded up: 0.12 s
        // elapsed at 0.05 s per letter shows 3. Reaching the end sets skippedLine, so the next
        // Skip advances at once.
        int characters = Mathf.CeilToInt((time - timer) / timeForOneLetter);
        if (characters > spokenLine.Length || skippedLine)
        {
            characters = spokenLine.Length;
            skippedLine = true;
        }
        spokenText.text = spokenLine.Substring(0, characters);
    }
}
