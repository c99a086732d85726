/*
 * Shows a mission briefing with a typewriter effect. setValuesForLevel picks a level's title and
 * text from stringSources and restarts the counters. FixedUpdate then reveals one more character
 * of each per fixed step into the two MooSubText fields, and plays a typewriter clip while the
 * content is still appearing. The static self reference is set in Awake, so the static methods
 * only work once an instance has woken.
 */
using UnityEngine;

public class BriefReader : MonoBehaviour {


	public MooSubText titleFont;
	public MooSubText contentFont;

	public string titleString = "example title";
	public string contentString = "example content";
	[HideInInspector]
	string titleWorking = "";
	[HideInInspector]
	string contentWorking = "";

	int titleCount;
	int contentCount;
	int frameCount;

	static public BriefReader self;

	/// <summary>
	/// Zeroing the counters makes the next FixedUpdate start again from the first character. The
	/// text already shown stays until then.
	/// </summary>
	public static void reset() {
		self.frameCount = 0;
		self.contentCount = 0;
		self.titleCount = 0;
	}


	void FixedUpdate()
	{
		
		if (titleCount < titleString.Length)
		{
		
			titleCount ++;
			titleWorking = "";
			// The shown prefix is rebuilt from scratch each step. With titleCount at 3 and a title
			// of Tutorial:, the field reads Tut.
			for(int i = 0 ; i < titleCount ; i++)
			{
				titleWorking += titleString[i];
			}
			
			titleFont.text = titleWorking ;
		}

		
		
		if (contentCount < contentString.Length)
		{
	
			contentCount ++;
			contentWorking = "";
			for(int i = 0 ; i < contentCount ; i++)
			{
				contentWorking += contentString[i];
			}
			
			contentFont.text = contentWorking ;
			// frameCount counts every fixed step, including those where nothing is added. So the
			// clip plays on even steps only, about every second character while the content is
			// typing.
			if (frameCount % 2 == 0) {
				SoundHandler.playClip (SoundHandler.self.clip_typewriter, true, 1.0f);
			}
		}

		if(ignoreEscapeCount>-1){
			ignoreEscapeCount--;
		}

		frameCount++;


	}

	/// <summary>
	/// Each level owns three consecutive entries, so level i reads indices i*3 to i*3+2; for i=1
	/// that is 3, 4 and 5. The 42 rows allow i from 0 to 41, and any other value throws
	/// IndexOutOfRangeException. Substring(4) drops the first four characters, turning 02:
	/// Passenger Pickup into Passenger Pickup.
	/// </summary>
	public static void setValuesForLevel(int i){
		reset ();
		// The first entry of the triple goes into forrestPancackes unchanged.
		forrestPancackes=stringSources[i*3];
		self.titleString = ""+stringSources[i*3+1].Substring(4);
		self.contentString = ""+stringSources[i*3+2];
	}

	public static string[] stringSources = new string[]{
		"5","01: Tutorial:",	"It's time you learned how to fly a chinook!",
		"5","02: Passenger Pickup",	"Reports of mass vehicle failure by the old clifftop church. Airlift the soldiers back to safety..",
		"5","03: Tomfoolery",	"That prankster is making off with the CO's personal jeep. Chase it down before it's discovered!",
		"5","04: Unpacking", "A supply drop has blocked off the pier. Do your stuff and clear the blockage.",
		"5","05: Windy Parachuting", "The soldiers were meant to be here for parachute training but got sidetracked at the old ruins. Please find them and get them back on track.",
		"4","06: Precision Flying", "Some of the new recruits are a little nervous about flying.\n I think you should show them your skills!",
		"1","07: Smugglers", "We've caught wind of a gang posing in uniform to smuggle merchandaise.\n Destroy their vehicles and teach them a lesson.",
		"2","08: Wreckin' Ball", "We've found those smuggler's vehicles. Time to do some damage.",
		"3","09: Windy Rescue", "Tie the boat to the pier. What have we learned, soldiers?",
		"4","10: Advanced Training", "This will test your fine flying skills to the max. Think you can handle it?",
		"4","11: I can't even...", "I have no idea how, but the new recruits have managed to get the jeeps up there, but...You know the score.",
		"2","12: Smugglers #2", "You up for a little more smuggler bustin'? Arm your missiles and get to work!",
		"2","13: Bridge Failure", "The bridge has given way to the island campers. Get them back to base and we'll grab the vehicles later.",
		"2","14: Hide & Seek & Rescue", "That was some game of hide & seek, but soem of our guys are taking things too seriously. Go round them up.",
		"4","15: Change of Tactics", "The smuggers have taken a jeep, obviously we can't nuke it. Find something to block the road then take it back!",
		"2","16: Revenge", "What do we do with smugglers? Revenge!",
		"4","17: Windy Maneuvers", "I'm not sure why they can't get a boat accross, but guess who's playing ferryman.",
		"2","18: Windy Maneuvers #2", "There's another high tide coming, this time you'll have to rescue our guys in the wind.",
		"2","19: Blocked Bridges", "The enemy has done their best to disrupt the convoy; clear their paths before there's an accident.",
		"5","20: Final Challenge", "It's dark, it's windy, it's raining and your engines are busted, but you can do it!",
		"0","21: ", "    ",
		"0","22: ", "    ",
		"0","23: ", "    ",
		"0","24: ", "    ",
		"0","25: ", "    ",
		"0","26: ", "    ",
		"0","27: ", "    ",
		"0","28: ", "    ",
		"0","29: ", "    ",
		"0","30: ", "    ",
		"0","31: Coming Soon!", "...",
		"0","32: Coming Soon!", "...",
		"0","33: Coming Soon!", "...",
		"0","34: Coming Soon!", "...",
		"0","35: Coming Soon!", "...",
		"0","36: Coming Soon!", "...",
		"0","37: Coming Soon!", "...",
		"0","38: Coming Soon!", "...",
		"0","39: Coming Soon!", "...",
		"0","40: Coming Soon!", "...",
		"0","40: Out of Fuel!", "Play missions to keep the chopper fueled!",
		"0","Bonus: Freeplay!", "Fancy a drive? Have some fun in the jeep!"
	};

	public static string forrestPancackes="0";

	/// <summary>
	/// Wraps text word by word into block by measuring its rendered width. Each word is appended
	/// after a space. If the renderer's bounds then exceed 28 units, the word is cut back off and
	/// added again after a line break, which leaves the trailing space before the break. block must
	/// have a Renderer, and block2, when given, gets the same text.
	/// </summary>
	void FormatString(string text, MooSubText block, MooSubText block2)
	{
		string[] words = text.Split(" "[0]);
		
		string working = "";
		
		float maxSize = 28;
		
		int mult = 0;
		
		
		
		for(int i=0; i<words.Length; i++)
		{
			
			string word = words[i].Trim();
			
			
			
			if (i == 0)
			{
				working = words[0] ;
				block.text = working ;
			}
			
			if (i > 0)
			{
				working = working + " " +  word ;
				block.text = working ;
			}
			
			if (block.GetComponent<Renderer>().bounds.size.x> maxSize)
			{
				working = working.Substring(0, working.Length-word.Length);
				working = working + "\n" +  word ;
				mult++;
				block.text = working ;
			}
			
		}
		
		
		if(block2!=null){
			block2.text = block.text;
		}
		
		
	}
	int ignoreEscapeCount=-1;
	void Update(){
		Persistent.checkEscapeKeyForExitScreen();
	}

	void Awake()
	{
		self = this;

	}

	void Start()
	{
		self = this;

	}
}
