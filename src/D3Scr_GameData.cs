/*
 * Holds shared art settings in a ScriptableObject asset: two team logos and four lists of
 * character looks, each a hat, head, body and hand sprite. In loads the asset named GameSetting
 * from Resources on first use and caches it in instance.
 */
using System.Collections.Generic;
using UnityEngine;
public class D3Scr_GameData : ScriptableObject
{
    public static D3Scr_GameData instance;
    [SerializeField] public string verPhoton;
    public Sprite spr_logo_vam;
    public Sprite spr_logo_wolf;

    [System.Serializable]
    public class Spr_Human
    {
        public Sprite spr_hat;
        public Sprite spr_head;
        public Sprite spr_body;
        public Sprite spr_hand;
        
    }

    public List<Spr_Human> spr_human = new List<Spr_Human>();
    public List<Spr_Human> spr_vam = new List<Spr_Human>();
    public List<Spr_Human> spr_wolf = new List<Spr_Human>();
    public List<Spr_Human> spr_hunter = new List<Spr_Human>();

    public static D3Scr_GameData In
    {
        get
        {
            if (instance == null)
            {

                // The as cast yields null if the asset is absent or of another type, so the next
                // In call loads again.
                instance = Resources.Load("GameSetting") as D3Scr_GameData;
            }
            return instance;
        }
    }
}
