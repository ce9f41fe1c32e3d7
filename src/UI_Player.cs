/*
 * Holds the player HUD. A static instance set in Awake lets other code reach its images, slider
 * and texts. Start hides the touch controls on non-mobile platforms, applies the saved sound
 * setting, collects Point-tagged nodes and orders sorting groups by height. onAtk_Eat and
 * offAtk_Eat brighten or dim all attack and eat buttons together.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;

public class UI_Player : MonoBehaviour
{
		/// <summary>
		/// Overwritten in every Awake, so it points to the last UI_Player to wake and stays null
		/// before any has woken.
		/// </summary>
		public static UI_Player instance;

		public static UI_Player In {
				get {
						return instance;
				}
		}

		void Awake ()
		{
				instance = this;
		}

		public Image img_head;
		public Image img_wanted;
		public Slider slider_eat;
		public Image Ban_Atk;
		public Image Ban_Eat;
		public Text score_player;
		public Text score_end;
		public Image atk1;
		public Image atk2;
		public Image eat1;
		public Image eat2;

		public Image m_atk1;
		public Image m_atk2;
		public Image m_eat1;
		public Image m_eat2;
		public Image M_Ban_Atk;
		public Image M_Ban_Eat;
		public Text txt_mata;
		public GameObject[] obj_Node;
		private GameObject obj_Player;
		private int playerScore = 0;
		public Transform panel_log;
		public GameObject panel_end;
		public GameObject txt_sound;

		/// <summary>
		/// Flips the stored "sound" key between 1 and 0. It mutes or unmutes all audio and shows
		/// txt_sound only while sound is on.
		/// </summary>
		public void on_off_Sound ()
		{
				if (PlayerPrefs.GetInt ("sound") == 1) {
						AudioListener.volume = 0;
						txt_sound.SetActive (false);
						PlayerPrefs.SetInt ("sound", 0);
				} else {
						AudioListener.volume = 1;
						txt_sound.SetActive (true);
						PlayerPrefs.SetInt ("sound", 1);
				}

		}

		void Start ()
		{
				if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
						UltimateButton.DisableButton ("Atk");
						UltimateButton.DisableButton ("Eat");
						UltimateJoystick.DisableJoystick ("Move");
				}

				// A missing key counts as on. The value is written back so that on_off_Sound
				// always reads a defined state.
				if (!PlayerPrefs.HasKey ("sound") || PlayerPrefs.GetInt ("sound") == 1) {
						AudioListener.volume = 1;
						txt_sound.SetActive (true);
						PlayerPrefs.SetInt ("sound", 1);
				} else {
						AudioListener.volume = 0;
						txt_sound.SetActive (false);
						PlayerPrefs.SetInt ("sound", 0);
				}

				obj_Node = GameObject.FindGameObjectsWithTag ("Point");

				var list = FindObjectsOfType<UnityEngine.Rendering.SortingGroup> ();
				foreach (var item in list) {
						// Lower objects draw in front because the cast truncates toward zero. A y
						// of 2.7 gives order -2, and a y of -3.4 gives order 3.
						item.sortingOrder = -(int)item.transform.position.y;
				}
		}


		public void onAtk_Eat ()
		{
				atk1.color = new Color32 (255, 255, 255, 255);
				atk2.color = new Color32 (255, 255, 255, 255);
				eat1.color = new Color32 (255, 255, 255, 255);
				eat2.color = new Color32 (255, 255, 255, 255);
				m_atk1.color = new Color32 (255, 255, 255, 255);
				m_atk2.color = new Color32 (255, 255, 255, 255);
				m_eat1.color = new Color32 (255, 255, 255, 255);
				m_eat2.color = new Color32 (255, 255, 255, 255);
		}

		public void offAtk_Eat ()
		{
				// An alpha of 100 out of 255 leaves the buttons about 39% opaque.
				atk1.color = new Color32 (255, 255, 255, 100);
				atk2.color = new Color32 (255, 255, 255, 100);
				eat1.color = new Color32 (255, 255, 255, 100);
				eat2.color = new Color32 (255, 255, 255, 100);
				m_atk1.color = new Color32 (255, 255, 255, 100);
				m_atk2.color = new Color32 (255, 255, 255, 100);
				m_eat1.color = new Color32 (255, 255, 255, 100);
				m_eat2.color = new Color32 (255, 255, 255, 100);
		}

		void Update ()
		{

		}
}
