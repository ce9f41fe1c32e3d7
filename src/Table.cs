/*
 * Rebuilds the score table every frame while in a Photon room. It collects score, nickname and
 * team from each Player-tagged Player_Move and each AI-tagged AI_Move not on team "B", and sorts
 * them by score, highest first. It then writes the first top entries into the rows of
 * info_player_text and blanks the rest. Each row uses child 0 as the logo image, child 1 as the
 * name text and child 2 as the score text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;


public class Table : MonoBehaviour {

	/// <summary>
	/// Rows are filled up to the smaller of top and the number of entries.
	/// </summary>
	public Transform[] info_player_text;
	public int top;
	public Sprite spr_null;
	public struct Table_score{
		public string info_player;
		public int score;
		public string team;
	}

	void Start () {
		
	}

	void Update () {
		if(PhotonNetwork.InRoom){
			List<Table_score> scorelist = new List<Table_score>();
			GameObject[] obj_Player = GameObject.FindGameObjectsWithTag ("Player");
			foreach (GameObject a in obj_Player) {
				if (a.transform.GetComponent<Player_Move> ()) {
					int score = a.transform.GetComponent<Player_Move> ().score;
					string info_player = ":" + a.transform.GetComponent<Player_Move> ().nickname;
					string team = a.transform.GetComponent<Player_Move> ().team;
					scorelist.Add (new Table_score{info_player = info_player, score = score , team = team});
				}
			}
			//AI
			GameObject[] obj_AI = GameObject.FindGameObjectsWithTag ("AI");
			foreach (GameObject a in obj_AI) {
				if (a.transform.GetComponent<AI_Move> () && a.transform.GetComponent<AI_Move> ().team != "B") {
					int score = a.transform.GetComponent<AI_Move> ().score;
					string info_player = ":" + a.transform.GetComponent<AI_Move> ().nickname;
					string team = a.transform.GetComponent<AI_Move> ().team;
					scorelist.Add (new Table_score{info_player = info_player, score = score , team = team});
				}
			}
			// OrderByDescending is stable, so tied scores keep their gathering order, with players
			// ahead of AI.
			var playerscore = scorelist.OrderByDescending (s => s.score);

			int i = 0;
			for (i = 0; i < playerscore.Count(); i++) {
				if (i == top) {
					break;
				}
				// Team "W" shows the wolf logo; every other team shows the vampire logo.
				if (playerscore.ElementAt (i).team == "W") {
					info_player_text [i].GetChild(0).GetComponent<Image> ().sprite = D3Scr_GameData.In.spr_logo_wolf;
				} else {
					info_player_text [i].GetChild(0).GetComponent<Image> ().sprite = D3Scr_GameData.In.spr_logo_vam;
				}
				info_player_text [i].GetChild(1).GetComponent<Text> ().text = playerscore.ElementAt (i).info_player;
				info_player_text [i].GetChild(2).GetComponent<Text> ().text = playerscore.ElementAt (i).score.ToString ();
			}

			// Continues from where the fill loop stopped. For example, with 3 entries and 5 rows,
			// rows 3 and 4 get the empty sprite and empty texts.
			for (; i < info_player_text.Length; i++) {
				info_player_text [i].GetChild(0).GetComponent<Image> ().sprite = spr_null;
				info_player_text [i].GetChild(1).GetComponent<Text> ().text = string.Empty;
				info_player_text [i].GetChild(2).GetComponent<Text> ().text = string.Empty;
			}
		}
	}
}
