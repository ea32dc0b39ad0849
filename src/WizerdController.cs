/*
 * Runs a four-column matching puzzle. Four lesson entries are picked at random, and each column of
 * the 4x4 grid shows an English word, a French word, an image and a sound button. Start loads the
 * lesson XML, shuffles which entry each row shows in each column, loads the matching audio and
 * textures, then scales and lays out the grid. OnGUI draws the grid every frame and lets the
 * player swap tiles in the first three rows. Once every column lines up with its sound, it sends
 * the score to the score scene.
 */
using UnityEngine;
using System.Xml;
using System.Xml.XPath;

public class WizerdController : MonoBehaviour
{
		private float extraX;
		private float extraY;
		private float extraW;
		private float extraH;
		/// <summary>
		/// Grid cells in row-major order: 0-3 English, 4-7 French, 8-11 images, 12-15 sound
		/// buttons; MakeRectangle fills them.
		/// </summary>
		private Rect[] rr = new Rect[16];
		private float width = 46;
		private float height = 58;
		private float x = 10;
		private float y = 55;
		private float incx = 0.2f;
		private float incy = 2.0f;

		public GUIStyle stl;
		public float ratio;
		public GUIStyle[] stl2 = new GUIStyle[4];
		public Texture[] texture = new Texture[4];
		private bool ready = false;
		/// <summary>
		/// Shuffled indices into the lesson arrays; only the first four are read, so they pick the
		/// four entries of the round.
		/// </summary>
		private int[] rand;
		/// <summary>
		/// For each column, these four arrays give which of the four picked entries (0-3) that row
		/// shows.
		/// </summary>
		private int[] posEng;
		private int[] posFre;
		private int[] posImg;
		private int[] posAud;
		private AudioClip[] clips;
		private GameObject audioHolder;
		private string[] english;
		private string[] french;
		private int[] id;
		private int debugLog;
		/// <summary>
		/// Starts at 200 and drops by 5 per swap.
		/// </summary>
		private int score = 200; 
		public GUIText scoreText;
		public GUIText congrats;
		public GUIText levelComplete;
		private float comX=20;
		private float comY = 205;
		private float comH = 25;
		private float comW = 65;
		private float comInc = 95;
		private float tutorialBtY;
		private float tutorialBtX = 53;
		private float tutorialBtW = 20;
		private float tutorialBtH = 24;
		private bool tutorialChack;
		public GameObject tutorial;

		#region COMMON FUNCTION
		// Use this for initialization
		void Start ()
		{
				print (Screen.height + " " + Screen.width);
				// Order matters: Initialize allocates the arrays that SetData and Assign fill, and
				// Scaling must run before MakeRectangle because the cells use the scaled sizes.
				Initialize ();
				SetData ();
				Scaling ();
				MakeRectangle ();
				UpdateScore ();
		}
	
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape))
						Application.LoadLevel ("Menu");
		}

		void OnGUI ()
		{
				if (GUI.Button (new Rect (tutorialBtX, tutorialBtY, tutorialBtW, tutorialBtH), string.Empty, stl)) {
						tutorialChack = !tutorialChack;
						tutorial.SetActive (tutorialChack);
				}

				// While the tutorial is shown, the puzzle is neither drawn nor checked.
				if (!tutorialChack) {
						if (StaticController.cheatCode)
								StaticController.LoadScoreScene (true, "Wizerd", "Perception", score, Common.GameName.Wizzard);
				
						if (!Complete ()) {
				
								#region MAPPING
								// Invisible buttons over cells 1-3 of each row; clicking one swaps
								// its tile with the one to its left. The sound row has no swap, so
								// the other rows must be brought into line with it.
								swp (1, 4, rr, posEng);
								swp (5, 8, rr, posFre);
								swp (9, 12, rr, posImg);
				
								for (int i=0; i<4; i++) {
										stl.fontSize = 25;
										stl.alignment = TextAnchor.MiddleCenter;
										// A cell shows rand[pos[i]], so a word moves with its pos
										// value when swapped.
										GUI.Button (rr [i], english [rand [posEng [i]]], stl);
										GUI.Button (rr [i + 4], french [rand [posFre [i]]], stl);
										GUI.Button (rr [i + 8], string.Empty, stl2 [posImg [i]]);
								}
								for (int i=12; i<16; i++) {
										if (GUI.Button (rr [i], string.Empty, stl)) {
											// clips[k] was loaded for the fixed posAud entry of
											// column k.
											PlayAudio (clips [i % 4]);
										}
								}
								#endregion
						} else {
								StaticController.LoadScoreScene (true, "Wizerd", "Perception", score, Common.GameName.Wizzard);
						}
				}
		}
		#endregion

		#region INITIALIZATION
		void Initialize ()
		{
				congrats.text = string.Empty;
				levelComplete.text = string.Empty;
				tutorial.SetActive (false);
				clips = new AudioClip[4];
				posEng = new int[4];
				posFre = new int[4];
				posImg = new int[4];
				posAud = new int[4];
				audioHolder = GameObject.Find ("WizerdBackground");
				audioHolder.gameObject.AddComponent<AudioSource> ();
		}
		#endregion

		#region DATA_INSERTION
		void SetData ()
		{
				TextAsset textAsset = (TextAsset)Resources.Load ("lesson5", typeof(TextAsset));
				XmlDocument xmlDoc = new XmlDocument ();
				// Keeps XmlDocument from resolving external resources while it parses the lesson.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml (textAsset.text);    
				XPathNavigator nav = xmlDoc.CreateNavigator ();

				int i = 0;
				// Counts the frenchtext nodes to size all four arrays; the text and id nodes are
				// then stored in document order.
				foreach (XPathNavigator item in nav.Select ("//frenchtext")) {
						i++;
				}
				Debug.Log ("French Text: " + i);
				french = new string[i];
				english = new string[i];
				id = new int[i];
				rand = new int[i];
				i = 0;


				foreach (XPathNavigator item in nav.Select ("//frenchtext")) {
						french [i++] = item.Value;
				}
				i = 0;
				foreach (XPathNavigator item in nav.Select ("//englishtext")) {
						english [i++] = item.Value;
				}
				i = 0;
				foreach (XPathNavigator item in nav.Select ("//id")) {
						id [i++] = int.Parse ("" + item.Value);
				}



				// i now holds the number of id nodes read.
				Assign (i);
		}
		#endregion

		#region ASSIGNING_VALUES
		void Assign (int cnt)
		{

				// The lesson must hold at least four entries, because the pos arrays index rand
				// with values 0-3.
				for (int i=0; i<cnt; i++) {
						rand [i] = i;
				}
				rand = shuffle (rand);

				for (int i=0; i<posEng.Length; i++) {
						posEng [i] = i;
						posFre [i] = i;
						posImg [i] = i;
						posAud [i] = i;
				}
				posEng = shuffle (posEng);
				posFre = shuffle (posFre);
				posImg = shuffle (posImg);
				posAud = shuffle (posAud);

				//Load Audios
				LoadAudio ();

				for (int i=0; i<french.Length; i++) {
						print (french [i] + " " + english [i]);
				}

				for (int i=0; i<texture.Length; i++) {
						print (id [rand [posImg [i]]]);
						texture [i] = Resources.Load ("images/5/" + id [rand [posImg [i]]]) as Texture;
				}

				for (int i=0; i<4; i++) {
						// stl2 is indexed by entry value, not by column, so a style keeps its
						// image as posImg values move between columns.
						stl2 [posImg [i]].normal.background = (Texture2D)texture [i];
				}

		}

		int[] shuffle (int[] rand)
		{
				for (int i= 0; i<rand.Length; i++) {
						// Float Random.Range can return its max; truncating a value in [i,
						// length-0.1] gives i to length-1. For example, i=0 on four items yields
						// 0-3.
						int rn = (int)Random.Range (i, rand.Length - 0.1f);
						swap (ref rand [i], ref rand [rn]);

				}

				return rand;
		}
		#endregion

		#region TAKE_INPUT

		int[] swp (int a, int b, Rect[] rr, int[] arr)
		{
				for (int i=a; i<b; i++) {
						if (GUI.Button (rr [i], string.Empty, stl)) {
								// For English (a=1), clicking rr[1] swaps posEng[1] with
								// posEng[0].
								swap (ref arr [i - a + 1], ref arr [i - a]);
								AddScore (-5);
								print (debugLog + " English " + id [rand [posEng [0]]] + " " + id [rand [posEng [1]]] + " " + id [rand [posEng [2]]] + " " + id [rand [posEng [3]]]);
								print (debugLog + " French  " + id [rand [posFre [0]]] + " " + id [rand [posFre [1]]] + " " + id [rand [posFre [2]]] + " " + id [rand [posFre [3]]]);
								print (debugLog + " Image   " + id [rand [posImg [0]]] + " " + id [rand [posImg [1]]] + " " + id [rand [posImg [2]]] + " " + id [rand [posImg [3]]]);
								debugLog++;
						}
				}

				return arr;
		}		

		void swap (ref int a, ref int b)
		{

				int temp = a;
				a = b;
				b = temp;
		}
		#endregion

		//check win condition
		bool Complete ()
		{

				for (int i=0; i<4; i++) {
						// A win needs English, French and image to show the same entry as the
						// sound in every column.
						if (posAud [i] != posEng [i])
								return false;
				
						if (posEng [i] != posFre [i])
								return false;
						if (posFre [i] != posImg [i])
								return false;

				}
				return true;
		}


		#region SCALING
	
		void Scaling ()
		{
		
				// Fits the 204x326 design height to the screen. For example, a 652-pixel-high
				// screen gives ratio 2, and x adds the offset that centres the 408-pixel-wide
				// design area.
				ratio = Screen.height / StaticController.myScreenHeight;
				x = Screen.width / 2f - StaticController.myScreenWidth * ratio / 2 + x * ratio;
				incy = incy * ratio;
				y = y * ratio;
				height *= ratio;
				incx = incx * ratio;
				width *= ratio;
				tutorialBtX = Screen.width / 2f - StaticController.myScreenWidth * ratio / 2 + tutorialBtX * ratio;
				tutorialBtH *= ratio;
				tutorialBtW *= ratio;
		}
		#endregion

		#region MAKE_RECT
		void MakeRectangle ()
		{
				int cnt = 0;
				for (int i=0; i<4; i++) {
						for (int j=0; j<4; j++) {
								// Cell (row i, column j) sits at j*(width+incx)+x,
								// i*(height+incy)+y.
								rr [cnt++] = new Rect (j * width + x + incx * j, i * height + y + incy * i, width, height);

						}
				}
		}
		#endregion

		#region LOAD_AUDIO
		void LoadAudio ()
		{
				for (int i=0; i<4; i++) {
						string path = "audios/5/" + id [rand [posAud [i]]];
						print (path);
						clips [i] = Resources.Load (path) as AudioClip;
				}

		}

		void PlayAudio (AudioClip clip)
		{
				audio.PlayOneShot (clip);

		}
		#endregion

		#region SCORE
		void AddScore (int value)
		{

				// The score only drops while it is above 0, so 40 swaps take it from 200 to 0 and
				// it stays there.
				if (score > 0)
						score += value;

				UpdateScore ();
		}

		void UpdateScore ()
		{
				scoreText.text = "Score : " + score;
		}
		#endregion
}
