/*
 * Shows short instruction texts in a back panel, with optional pointer arrows and tutorial
 * skip/cancel buttons. The static entry points flash, flashIndefinite and flashTimed all go
 * through setText, which clears the screen, shows the new text and loads textCount. FixedUpdate
 * counts textCount down once per physics step, places the panel, syncs the buttons and hides
 * everything when the count reaches -1. flashTimed in tutorial mode also freezes the bike's
 * rigidbody and starts the lastRecordedTime timer, which unfreezes it when it runs out. The static
 * methods reach the scene objects through self, so an enabled Instructor must have run Start
 * first.
 */
using UnityEngine;

public class Instructor : MonoBehaviour
{
	public static Instructor self;
	
	public GameObject backPanel;
	public GameObject backPanelTopPos;
	public GameObject backPanelBottomPos;
	
	public GameObject buttonSkip;
	
	public Material mat_loop_enabled;
	public Material mat_loop_disabled;
	
	public MooSubText instructorText;
	public GameObject buttonCancel;
	public GameObject textCancel;
	public GameObject textReallyCancel;
	public GameObject cancelPanel;
	
	public GameObject arrow_dude;
	public GameObject[] arrowList;
	
	/// <summary>
	/// Counts physics steps, but only while no lastRecordedTime timer is running.
	/// </summary>
	int fixedFrameCount = 0;
	public static bool indefinite = false;
	public static bool isFlashing = false;
	
	int frameCount = 0; 
	
	/// <summary>
	/// -1 is the idle value: FixedUpdate skips all panel handling unless the count is above it, and
	/// hides everything when a countdown lands on it.
	/// </summary>
	public int textCount = -1; // so it won't count straight away!
	/// <summary>
	/// Number of FixedUpdate steps each new text stays up; setText loads it into textCount.
	/// </summary>
	static int textDuration = 144;
	
	[HideInInspector]
	const bool caught = false;
	
	/// <summary>
	/// flash redraws only when given a string different from this one. hideAll sets it to "...", so
	/// after a hide any other string is shown again.
	/// </summary>
	static string lastString = string.Empty;
	/// <summary>
	/// Seconds left before the bike is unfrozen and hints are hidden. It counts down with unscaled
	/// time, so Time.timeScale does not slow it.
	/// </summary>
	static public float lastRecordedTime = 0.0f;
	
	/// <summary>
	/// When set, the next hideAllInstruction brings the controls and HUD back, then clears the
	/// flag.
	/// </summary>
	static public bool reshowControls = false;
	
	static public bool didEditorCheck = false;
	
	void Start ()
	{
		// Every static method in this class depends on this reference.
		self = this;
	}

	static public bool ignoreTutorials = false;

	void Update ()
	{
		frameCount++;
	}
	
	/// <summary>
	/// The skip is confirmed in two steps: the first click only raises the "really skip" state, and
	/// the second click completes the level.
	/// </summary>
	public void skipTutorialClicked()
	{
		if (DeleteTestStuff.current != null && DeleteTestStuff.current.isTutorial)
		{
			if (Game_Tutorial.showingReallySkip)
			{
				LevelManager.LevelComplete();
			}
			else
			{
				Game_Tutorial.showingReallySkip = true;
			}
		}
	}
	public void cancelSkipClicked()
	{
		if (DeleteTestStuff.current != null && DeleteTestStuff.current.isTutorial )
		{
			if (Game_Tutorial.showingReallySkip)
			{
				Game_Tutorial.showingReallySkip = false;
			}
		}
	}
	
	/// <summary>
	/// 0.001 makes the timer run out on the next physics step, which unfreezes the bike if the
	/// level state is valid. The immediate hideAllInstruction call restores the controls because
	/// reshowControls was just set.
	/// </summary>
	public void skipClicked()
	{
		lastRecordedTime = 0.001f;
		reshowControls = true;
		hideAllInstruction();
		
		if (DeleteTestStuff.current != null)
		{
		}
	}
	
	/// <summary>
	/// True only for a flash that flashIndefinite made indefinite, which happens only when tutorial
	/// bits are shown.
	/// </summary>
	public static bool isBusy { // should other levels be halted?
		get {
			return isFlashing && indefinite;
		}
	}
	
	public void FixedUpdate ()
	{
		if(textCount > -1)
		{
			// Indefinite text keeps its count, so it never runs out on its own.
			if (!indefinite)
				textCount--;
			
			bool showSkip = false;
			
			// When gameStuffHidden is 2, the panel takes the bottom anchor's position and anchors,
			// and the skip button may show; otherwise it uses the top anchor.
			if (MooHud.gameStuffHidden == 2)
			{
				backPanel.transform.position = backPanelBottomPos.transform.position;
				
				UISprite b = backPanelBottomPos.GetComponent<UISprite>();
				UISprite c = backPanel.GetComponent<UISprite>();
				c.fillAmount = 0.99f;
				c.bottomAnchor = b.bottomAnchor;
				c.topAnchor = b.topAnchor;
				c.fillAmount = 1.0f;
				
				
				showSkip = true;
			}
			else
			{
				backPanel.transform.position = backPanelTopPos.transform.position;
				
				UISprite b = backPanelTopPos.GetComponent<UISprite>();
				UISprite c = backPanel.GetComponent<UISprite>();
				c.fillAmount = 0.99f;
				c.bottomAnchor = b.bottomAnchor;
				c.topAnchor = b.topAnchor;
				c.fillAmount = 1.0f;
			}
			
			// Level 0 never shows the skip button.
			if (LevelManager.currentLevelID == 0)
			{
				showSkip = false;
			}
			if (buttonSkip.gameObject.activeSelf != showSkip)
			{
				buttonSkip.gameObject.SetActive(showSkip);
			}
			
			// arrow_dude is hidden 20 steps before the text ends. With the default 144, that is
			// after 124 steps.
			if (textCount == 20 && arrow_dude != null)
			{
				arrow_dude.gameObject.SetActive(false);
			}
			
			// Reached by decrementing from 0, so a count of 144 takes 145 steps to clear.
			if (textCount == -1)
			{
				hideAllInstruction();
			}
			
			// skip buttons
			
			bool canSkip = false;
			// The cancel panel is visible only in tutorial levels.
			canSkip = DeleteTestStuff.current != null && DeleteTestStuff.current.isTutorial;
			
			if (cancelPanel.gameObject.activeSelf != canSkip)
			{
				cancelPanel.gameObject.SetActive(canSkip);
			}
		
			// In the confirm state, the cancel button and the "really" text show and the plain
			// cancel text hides. Otherwise it is the reverse.
			bool canCancelSkip = canSkip && Game_Tutorial.showingReallySkip;
			
			if (buttonCancel.gameObject.activeSelf != canCancelSkip)
			{
				buttonCancel.gameObject.SetActive(canCancelSkip);
			}
			if (textReallyCancel.gameObject.activeSelf != canCancelSkip)
			{
				textReallyCancel.gameObject.SetActive(canCancelSkip);
			}
			if (textCancel.gameObject.activeSelf == canCancelSkip)
			{
				textCancel.gameObject.SetActive(!canCancelSkip);
			}
		}
			
		if (lastRecordedTime > 0.0f)
		{
			lastRecordedTime -= Time.unscaledDeltaTime;
			
			// The timer is clamped to 0, so it fires only once until a new value is set.
			if (lastRecordedTime <= 0.0f)
			{
				lastRecordedTime = 0.0f;
				hideAllInstruction();
				if (LevelScript.validState())
				{
					Motorcycle_Controller.self.thisBody.constraints = RigidbodyConstraints.None;
				}
			}
		}
		else
		{
			fixedFrameCount++;
		}
	}

	/// <summary>
	/// Hides everything first, then shows the text only if the bike is goodToGo. An empty string
	/// still activates the text object, but not the panel or arrow_dude.
	/// </summary>
	static public void setText(string inString)
	{
		hideAllInstruction();
		if (Motorcycle_Controller.goodToGo)
		{
			lastString = inString;
			self.textCount = textDuration;
			self.instructorText.text = inString;
			self.instructorText.gameObject.SetActive(true);
			if (inString != string.Empty)
			{
				self.backPanel.gameObject.SetActive(true);
				self.arrow_dude.gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Resets the flash flags and hides every instruction element and arrow. It logs an error and
	/// pauses the editor when self is missing, but still dereferences self afterwards.
	/// </summary>
	static public void hideAll()
	{
		if (self == null && Persistent.inEditor)
		{
			Debug.LogError("Instructor must be enabled in heirarchy...");
			Debug.Break();
		}
		
		isFlashing = false;
		lastString = "...";
		indefinite = false;
		self.instructorText.text = string.Empty;
		self.instructorText.gameObject.SetActive(false);
		self.backPanel.gameObject.SetActive(false);
		self.arrow_dude.gameObject.SetActive(false);
		self.cancelPanel.gameObject.SetActive(false);
		flashArrow(string.Empty);
		
		Persistent.undoHintPause();
	}
	
	static public void cleanup ()
	{
		reshowControls = false;
		hideAllInstruction();
	}
	
	/// <summary>
	/// Like hideAll, but also restores the controls and HUD if a flash hid them and the bike is
	/// goodToGo.
	/// </summary>
	static public void hideAllInstruction ()
	{
		hideAll();
		if (reshowControls && Motorcycle_Controller.goodToGo)
		{
			ControlHandler.showControls();
			MooHud.showGameStuff();
		}
		reshowControls = false;
	}
	
	/// <summary>
	/// Does nothing unless the level state is valid and no flash is active. With tutorial bits on,
	/// it flashes indefinitely, freezes the bike and sets a 2.8 s timer. Otherwise it does a plain
	/// flash that expires through textCount.
	/// </summary>
	static public void flashTimed (string inString, int inDelay = 104, string inArrow = "")
	{
		if (LevelScript.validState() && !isFlashing && !indefinite)
		{
			if (LevelManager.showTutorialBits)
			{
				flashIndefinite(inString, inArrow);
				lastRecordedTime = 2.8f;
				Motorcycle_Controller.self.thisBody.constraints = RigidbodyConstraints.FreezeAll;
			}
			else
			{
				flash(inString, inArrow);
			}
		}
	}
	
	static public void flashIndefinite (string inString, string arrowString = "")
	{
		// Suppressed entirely when ignoreTutorials is set.
		if (ignoreTutorials)
			return;
			
		flash(inString, arrowString, true);
		
		if (LevelManager.showTutorialBits)
		{
			indefinite = true;
			if (inString != string.Empty)
			{
				Persistent.doHintPause();
			}
		}
	}
	/// <summary>
	/// Always hides the controls and HUD when hideControls is true, even when the text did not
	/// change. It marks a flash as active either way.
	/// </summary>
	static public void flash (string inString, string arrowString = "", bool hideControls = false, bool forceUpdateAnyway = false)
	{
		if (forceUpdateAnyway || inString != lastString)
		{
			setText(inString);
			flashArrow(arrowString);
		}
		
		if (hideControls)
		{
			ControlHandler.hideControls();
			MooHud.hideEverything();
			reshowControls = true;
		}
		
		isFlashing = true;
	}
	
	/// <summary>
	/// Matches case-insensitively on arrow object names. For example, "throttle_down" activates
	/// every arrow whose name contains it and hides the rest. An empty string hides all arrows.
	/// </summary>
	static public void flashArrow(string inString)
	{
		if (self != null)
		{
			for (int i = 0; i < self.arrowList.Length; i++)
			{
				if (self.arrowList[i] != null)
				{
					if (inString != string.Empty)
					{
						if (self.arrowList[i].name.ToLower().Contains(inString.ToLower()))
							self.arrowList[i].gameObject.SetActive(true);
						else
							self.arrowList[i].gameObject.SetActive(false);
					}
					else
					{
						self.arrowList[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
