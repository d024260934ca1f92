/// <summary>
/// Holds one tutorial step's text, sprite and timings, and counts task completions toward
/// numRequired. Start makes the step current. Each DoTask while current adds one, and reaching
/// numRequired marks the step completed and no longer current. Intro steps are never pausers and
/// every other step is.
/// </summary>
public class Tutorial
{
    public Tutorial(TutorialStage aStage, string text, string aSpriteName, int aNumRequired, bool intro, float time, float hideTime)
    {
        stage = aStage;
        instructionsText = text;
        spriteName = aSpriteName;
        numRequired = aNumRequired;
        isIntro = intro;
        isPauser = !isIntro;
        timeToNext = time;
        timeToHidePopup = hideTime;
        Reset();
    }
    
    public TutorialStage stage { get; private set; }
    public bool completed { get; private set; }
    public bool isCurrent { get; private set; }
    public bool isIntro { get; private set; }
    public bool isPauser { get; private set; }
    public float timeToNext { get; private set; }
    public float timeToHidePopup { get; private set; }
    public string instructionsText { get; private set; }
    public string spriteName { get; private set; }
    public int numRequired { get; private set; }
    public int numDone { get; private set; }

    public void UpdateText(string newText)
    {
        instructionsText = newText;
    }

    private void Reset()
    {
        numDone = 0;
        completed = false;
        isCurrent = false;
    }

    public void Start()
    {
        numDone = 0;
        completed = false;
        isCurrent = true;
    }

    /// <summary>
    /// Returns true only on the call that completes the step. Calls while not current change
    /// nothing and return false, and a numRequired of 0 or less completes on the first call.
    /// </summary>
    public bool DoTask()
    {
        if (!isCurrent)
        {
            return false;
        }
        ++numDone;
        if (numDone >= numRequired)
        {
            Finish();
            return true;
        }
        return false;
    }

    private void Finish()
    {
        completed = true;
        isCurrent = false;
    }

    /// <summary>
    /// Turning off marks the step completed without any tasks done. Turning on clears progress but
    /// does not make the step current; Start does that.
    /// </summary>
    public void ToggleOn(bool on)
    {
        if (on)
        {
            Reset();
        }
        else
        {
            Finish();
        }
    }
}
