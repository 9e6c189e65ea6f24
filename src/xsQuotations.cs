/*
 * Shows a randomly chosen quotation with its author in a UI Text at start, and again every
 * min_update minutes. The quotations table supplies text and author pairs. Update adds up the
 * elapsed frame time and calls updateMsg once the period is reached, then starts counting again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class xsQuotations : MonoBehaviour {
	
	/// <summary>
	/// Each entry is a two-element array: index 0 is the quotation text and index 1 the author. The
	/// author may be empty, and then the text is shown alone. updateMsg reads both indices, so
	/// every new entry needs two elements. Entries can be added or removed anywhere, since the pick
	/// uses the current length.
	/// </summary>
	public static string[][] quotations =
	{
		new string[] { "If we do not plant knowledge when young, it will give us no shade when we are old", "LORD CHESTERFIELD" },
		new string[] { "Life is a succession of lessons which must be lived to be understood", "HELEN KELLER" },
		new string[] { "The man who removes a mountain begins by carrying away small stones", "WILLIAM FAULKNER" },
		new string[] { "Every day, think as you wake up, today I am fortunate to be alive, I have a precious human life, I am not going to waste it", "DALAI LAMA" },
		new string[] { "Through violence, you may ‘solve’ one problem, but you sow the seeds for another", "DALAI LAMA" },
		new string[] { "If you have fear of some pain or suffering, you should examine whether there is anything you can do about it. If you can there is no need to worry about it. If you cannot do anything, then there is also no need to worry.", "DALAI LAMA" },
		new string[] { "Optimism is the faith that leads to achievement. Nothing can be done without hope and confidence.", "" },
		new string[] { "Remember that silence is sometimes the best answer", "DALAI LAMA" },
		new string[] { "Live as if you were to die tomorrow. Learn as if you were to live forever.", "Gandhi" },
		new string[] { "Fools learn nothing from wise men, but wise men learn much from fools.", "Johann Kaspar Lavater" },
		new string[] { "Reading without reflecting is like eating without digesting", "Edmund Burk" },
		new string[] { "Genius is one percent inspiration and ninety-nine percent perspiration", "Thomas Edison" },
		new string[] { "On the way to success, there is no trace of lazy men", "" },
		new string[] { "All men who have achieved great things have been great dreamers", "O.S. Marden" },
		new string[] { "Every hour of lost time is a chance of future misfortune", "Bonaparte Napoleon" },
		new string[] { "Sometimes the people you expect to kick you when you’re down , will be the ones who help you get back up", "PAUL PRESLEY" },
		new string[] { "A friendship can weather most things and thrive in thin soil; but it needs a little much of letters and phone calls and small, silly presents every so often – just to save it from drying out completely.", "Pam Brown" },
		new string[] { "Cherish the time you have, and the memories you share… being friends with someone is not an opportunity but a sweet responsibility.", "" },
		new string[] { "Friendship is like sound health, the value of it is seldom known until it is lost.", "" },
		new string[] { "Friends are those rare people who ask how you are and then wait to hear the answer.", "" },
		new string[] { "Friendship flourishes at the fountain of forgiveness.", "William Arthur Ward" },
		new string[] { "If all my friends jumped off a bridge, I wouldn’t follow, I’d be the one at the bottom to catch them when they fall.", "" },
		new string[] { "Do the thing you fear most and the death of fear is certain.", "Mark Twain" },
		new string[] { "Better turn back than lose your way.", "" },
		new string[] { "The thought is a deed. Of all deeds she fertilizes the world most.", "Emile Zola" },
		new string[] { "His conduct still right with his argument wrong.", "Olivier Goldsmith" },
		new string[] { "If you don't see yourself as a winner, then you cannot perform as a winner.", "Zig Ziglar" },
		new string[] { "Nothing is more precious than independence and freedom", "Ho Chi Minh" },
		new string[] { "I know not with what weapons World War III will be fought, but World War IV will be fought with sticks and stones.", "Albert Einstein" },
		new string[] { "I am not only a pacifist but a militant pacifist. I am willing to fight for peace. Nothing will end war unless the people themselves refuse to go to war.", "Albert Einstein" },
		new string[] { "Peace is the virtue of civilization. War is its crime.", "Victor Hugo" },
		new string[] { "The soldier above all others prays for peace, for it is the soldier who must suffer and bear the deepest wounds and scars of war.", "Douglas MacArthur" },
		new string[] { "Great is the guilt of an unnecessary war.", "John Adams" },
		new string[] { "The firmest security of peace is the preparation during peace of the defenses of war.", "John Quincy Adams" },
		new string[] { "The real and lasting victories are those of peace, and not of war.", "Ralph Waldo Emerson" },
		new string[] { "Wars are not paid for in wartime, the bill comes later.", "Benjamin Franklin" },
		new string[] { "There was never a good war, or a bad peace.", "Benjamin Franklin" },
		new string[] { "There are two ways to conquer and enslave a country. One is by the sword. The other is by debt.", "John Adams" },
		new string[] { "Qui desiderat pacem praeparet bellum.", "Flavius Vegetius Renatus" },
		new string[] { "I can not believe that war is the best solution. No one won the last war, and no one will win the next war.", "Eleanor Roosevelt" },
		new string[] { "We want peace, total peace and nothing but peace, and even if we have to fight the bloodiest battle, we are going to get it.", "" },
		new string[] { "We hear war called murder. It is not: it is suicide.", "Ramsay MacDonald" },
		new string[] { "I do not believe that civilization will be wiped out in a war fought with the atomic bomb. Perhaps two-thirds of the people of the earth will be killed.", "Albert Einstein" },
		new string[] { "It is my conviction that killing under the cloak of war is nothing but an act of murder.", "Albert Einstein" },
		new string[] { "The facts of life are that a child who has seen war cannot be compared with a child who doesn't know what war is except from television.", "Sophia Loren" },
		new string[] { "It is fatal to enter any war without the will to win it.", "Douglas MacArthur" },
		new string[] { "In war, you win or lose, live or die - and the difference is just an eyelash.", "Douglas MacArthur" },
		new string[] { "War is the greatest plague that can afflict humanity, it destroys religion, it destroys states, it destroys families. Any scourge is preferable to it.", "Martin Luther" },
		new string[] { "In war, there is no substitute for victory.", "Douglas MacArthur" },
		new string[] { "We used to wonder where war lived, what it was that made it so vile. And now we realize that we know where it lives... inside ourselves.", "Albert Camus" },
		new string[] { "All wars are follies, very expensive and very mischievous ones.", "Benjamin Franklin" },
		new string[] { "The most shocking fact about war is that its victims and its instruments are individual human beings, and that these individual beings are condemned by the monstrous conventions of politics to murder or be murdered in quarrels not their own.", "Aldous Huxley" },
		new string[] { "Anyone who thinks must think of the next war as they would of suicide.", "Eleanor Roosevelt" },
		new string[] { "War is the science of destruction.", "John Abbott" },
		new string[] { "He who is the author of a war lets loose the whole contagion of hell and opens a vein that bleeds a nation to death.", "Thomas Paine" },
		new string[] { "One is left with the horrible feeling now that war settles nothing; that to win a war is as disastrous as to lose one.", "Agatha Christie" },
		new string[] { "A great war leaves a country with three armies: an army of cripples, an army of mourners, and an army of thieves.", "" },
		new string[] { "War is a quarrel between two thieves too cowardly to fight their own battle.", "Thomas Carlyle" },
		new string[] { "Only the person who has experienced light and darkness, war and peace, rise and fall, only that person has truly experienced life.", "Stefan Zweig" },
		new string[] { "War is just when it is necessary; arms are permissible when there is no hope except in arms.", "Niccolo Machiavelli" },
		new string[] { "There is no such thing as an inevitable war. If war comes it will be from failure of human wisdom.", "Andrew Bonar Law" },
		new string[] { "Mankind has had ten-thousand years of experience at fighting and if we must fight, we have no excuse for not fighting well.", "T. E. Lawrence" },
		new string[] { "Count your age by friends, not years Count your life by smiles, not tears.", "John Lennon" },
		new string[] { "Sometimes life is going to hit you in the head with a brick. Don't lose faith.", "Steve Jobs" },
		new string[] { "Life lives, life dies. Life laughs, life cries. Life gives up and life tries. But life looks different through everyone's eyes.", "" },
		new string[] { "Some people die at 25 and aren't buried until 75.", "Benjamin Franklin" },
		new string[] { "When life gives you a hundred reasons to cry, show life that you have a thousand reasons to smile.", "" },
		new string[] { "It is not length of life, but depth of life.", "Ralph Waldo Emerson" }
	};
	
	/// <summary>
	/// Target label. When it is not assigned, updateMsg does nothing, though the timer keeps
	/// running.
	/// </summary>
	public Text message;
	
	/// <summary>
	/// Seconds since the quotation last changed.
	/// </summary>
	float timeCount = 0;
	
	/// <summary>
	/// Given in minutes; Update multiplies it by 60, so the default 10 means a new quotation every
	/// 600 seconds.
	/// </summary>
	[Tooltip ("Time period to update quotations")] public int min_update = 10;
	
	// Use this for initialization
	void Start () {
		// Fills the label right away so it isn't empty during the first period.
		updateMsg ();
	}
	
	// Update is called once per frame
	void Update () {
		timeCount += Time.deltaTime;
		
		// With min_update at 0 or below this is true on every frame, so the quotation then changes
		// each frame.
		if (timeCount >= min_update * 60) {
			updateMsg();
			// Reset to zero rather than reduced by the period, so the frame time past the
			// threshold is lost and each interval runs slightly long.
			timeCount = 0;
		}
	}
	
	public void updateMsg() {
		if (message != null) {
			// The integer Random.Range excludes the upper bound, so any index from 0 to Length - 1
			// can be picked, and the same quotation can come up twice in a row.
			int index = UnityEngine.Random.Range (0, quotations.Length);
			string[] quote = quotations [index];
			
			// Adds the author in parentheses on a new line only when it is non-empty, e.g. text T
			// with author A shows T, a line break, then (A).
			message.text = quote [0] + ((quote [1].Length <= 0) ? string.Empty : "\n(" + quote [1] + ")");
		}
	}
}
