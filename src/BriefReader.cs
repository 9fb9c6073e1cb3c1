/*
 * Shows a mission brief with a typewriter effect. setValuesForLevel picks a level's preview tile,
 * title and text from a fixed table and resets the counters. FixedUpdate then reveals one more
 * character of the title and the content on every second step. Content is word-wrapped by
 * measuring the rendered text, and a typewriter clip plays for each content character. The static
 * self, set in Awake, must exist before setValuesForLevel or reset is called.
 */
using UnityEngine;

public class BriefReader : MonoBehaviour {

	public MooSubText titleFont;
	public MooSubText contentFont;
	
	private int titleCount;
	private int contentCount;
	private int frameCount;
	
	public  static BriefReader self;
	
	//preview tile, title, content
	private string[] stringSources = new string[] {"0"
													,"000: Empty","Nothing to see here."	,"5"
													,"01: Tutorial:","Learn the ropes and you'll be good to go in no time at all!"	,"5"

													,"02: Bridge Building: Transport","The soldiers are building a bridge and need your help to place heavy items!"	,"5"
													,"03: Bridge Building: Magnets","Looks like the enemy soldiers are trying to block the bridge. Use your magnet to clear any obstructions."	,"5"
													,"04: Bridge Building: Passengers","The enemy has blocked the bridge with some large books - carry some soldiers over to try and clear the way."		,"5"
													,"05: Bridge Building: Pushing","Those books are too heavy for the jeeps and soldiers. Push them over with the helicopter!"		,"4"
													,"06: Bridge Building: Retaliation","Fancy some revenge? Destroy the new enemy base."		,"1"

													,"07: Downstairs","Some soldiers have gotten themselves stuck while scouting downstairs. Get them to the safety of the kitchen table."		,"2"
													,"08: Spies in the Midst","Enemy forces are using the mouse holes to sneak around behind our backs; use whatever you can to block the hole!"	,"3"
													,"09: Emergency!","A soldier has become stuck in the bath tub! Get up stairs and hoist him to safety!"			,"4"
													,"10: Back to business!","Okay, back to business. Get to the bedroom and clear the pins so the jeep can come out from under the bed."		,"4"

													,"11: Get the jeep downstairs","I'm not quite sure how the soldiers manage to destroy so many of these things, but let's get another one down to them.",	"2"
													,"12: Sneaky!","The enemy soldiers are setting up a base right below out feet. We must put a stop to that. With missiles.",	"2"
													,"13: At the Carwash Yeah!","Every morning the enemy likes to shine their jeeps by the kitchen sink. Let's go screw that up for them.",	"2"
												
													,"14: A light scattering","Something has come up... gather all of our scouts and I'll explain...","4"
													,"15: Stealing Supplies","Right! The enemy is distracted, use this opportunity to stock up on supplies and grab ourselves a shiny new jeep!","2"
													,"16: Pinned down!","Our soldiers are pinned down (that's a pun) on the kitchen table. Get down there and clear their way.",	"4"

													,"17: Mounting the offensive.","Good work pilot. Now get them back up to the bedroom base to prepare.",	"2"
													,"18: Blowing stuff up.","Those sneaky soldiers set up a base in our storehouse. You know what to do...",	"2"
													,"19: Tight squeeze","Okay, we can't afford to lose *another* jeep. Help them get this one out from under the table. Careful; it's a tight squeeze.",	"5"
													
													,"20: It's crunch time!","Quick, the humans are coming home! Get everything back in place before they notice!","0"
													
													,"21: Empty","Nothing to see here."
													};
	public string titleString = "example title";
	public string contentString = "example content";
	
	[HideInInspector] string titleWorking = string.Empty;
	[HideInInspector] string contentWorking = string.Empty;
	
	/// <summary>
	/// Stays at -1 unless set elsewhere; FixedUpdate only counts it down towards -1 on the steps
	/// that reveal text.
	/// </summary>
	private int ignoreEscapeCount=-1;
	public static string previewTile = "0";
	public static void reset(){
		self.frameCount=0;
		self.contentCount=0;
		self.titleCount=0;
	}
	
	/// <summary>
	/// Entries come in threes per level: i*3 goes to previewTile, i*3+1 is the title and i*3+2
	/// the content. Level 2 reads entries 6, 7 and 8. Valid levels are 0 to 21; anything beyond
	/// that throws on indexing.
	/// </summary>
	public static void setValuesForLevel(int i)
	{
		reset();
		// The tile read here sits in the table just before this level's title, so level 1 gets the
		// "5" written after the level-0 text.
		previewTile = self.stringSources[i*3];
		self.titleString = self.stringSources[i*3+1];
		self.contentString ="";
		self.contentString +=self.stringSources[i*3+2];
	}
	
	void FixedUpdate () {
		// Deactivating here stops the reveal until a brief has been shown.
		if(!Moo_Brief.shownOneBrief)
		{
			gameObject.SetActive(false); return;
		}
		// Odd steps only advance frameCount, which halves the reveal rate: a 20-character title
		// needs 40 fixed steps.
		if(frameCount % 2 == 0){
			if(titleCount<titleString.Length)
			{
				titleCount++;
				titleWorking=string.Empty;
				// The prefix is rebuilt from scratch each time, so titleWorking always equals the
				// first titleCount characters of titleString.
				for(int i=0;i<titleCount;i++)
				{
					titleWorking+=titleString[i];
				}
				titleFont.text = titleWorking;
			}
			if(contentCount<contentString.Length)
			{
				contentCount++;
				contentWorking=string.Empty;
				for(int i=0;i<contentCount;i++)
				{
					contentWorking+=contentString[i];
				}
				// Wrapping runs on every partial string, so a half-typed word can jump to the next
				// line as it grows.
				FormatString(contentWorking, contentFont, null);
				// Plays once per revealed content character; title characters make no sound.
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
			}
			if(ignoreEscapeCount>-1)
			{
				ignoreEscapeCount--;
			}
		}
		frameCount++;
	}
	
	void Awake()
	{
		self=this;
	}
	
	// Use this for initialization
	void Start (){
		self=this;
	}
	
	// Update is called once per frame
	void Update () {
		//check escape key for exit
		Persistent.checkEscapeKeyForExitScreen();
	}
	
	void FormatString(string text, MooSubText block, MooSubText block2)
	{
		// Splits on single spaces, so consecutive spaces produce empty words.
		string[] words = text.Split(" "[0]);
		string workString = string.Empty;
		
		float CONTENT_WIDTH_MAX=16f;
		int lineNum=0;
		
		for(int i=0;i<words.Length;i++)
		{

			string word = words[i].Trim ();
			
			// The first word is taken untrimmed from words, while later ones are trimmed.
			if(i==0)
			{
				workString=words[0];
				block.text = workString;
				
			}
			if(i>0)
			{
				workString+=" "+word;
				block.text = workString;
			}
			
			//check if too far!
			if(block.renderer.bounds.size.x>CONTENT_WIDTH_MAX)
			{
				// When the text grows past 16 units wide, the word just appended is cut off and
				// re-added after a newline. The space before it stays at the end of the previous
				// line.
				workString = workString.Substring(0,workString.Length-word.Length);
				workString+="\n"+word;
				lineNum++;
				block.text = workString;
			}
		}
		
		// When block2 is given, it mirrors the final wrapped text.
		if(block2!=null)
		{
			block2.text = block.text;
		}
	}
}
