/*
 * Spawns AI bots on the master client and streams the positions of the transforms in bots to other
 * clients as one compact string. Each coordinate is printed with one decimal, and its trailing d.d
 * text is swapped for a single character from dic_pack, which Awake builds. warp links the steps:
 * CreAI flips it on the master, data is written only while it is true, the stream sets it on
 * receivers, and Update applies new_pos and then clears it. bots and new_pos must list the same
 * bots in the same order on every client.
 */
using Photon.Pun;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class NetworkMoveBots : MonoBehaviourPunCallbacks, IPunObservable
{
    public static NetworkMoveBots instance;

    //store all bots
    public List<Transform> bots = new List<Transform>();
    //store new position
    public List<Vector3> new_pos = new List<Vector3>();

    //semi-cache pos
    //string cache
    private string latestCorrectPos;//cache pos
    List<string> floats = new List<string>();

    //min pos
    private Dictionary<string, string> dic_pack = new Dictionary<string, string>();
    private Dictionary<string, string> dic_unpack = new Dictionary<string, string>();

    string data_temp = string.Empty;
    public int maxzom;
    bool warp = false;
    public static NetworkMoveBots In
    {
        get
        {
            return instance;
        }
    }
    private void Awake()
    {
        instance = this;
        //Min pos
        char[] r = new char[100];
        // Builds 100 characters with rising codes, one for each d.d pair. j keeps pace with i but
        // jumps one extra at i = 32, two at 44 and ten at 45, so r[32] is code 33, r[44] is 47 and
        // r[45] is 58. Codes 45, 46 and 48 to 57 never appear, so the minus sign, dot and digits
        // left in a packed string are never read as packed characters.
        for (int i = 0, j = 0; i < 100; i++, j++)
        {
            //Not use char . ASCII 
            if (i == 32)
            {
                j++;
            }
            if(i == 44)
            {
                j += 2;
            }
            if(i == 45)
            {
                j += 10;
            }
            r[i] = (char)j;
        }

        for (int i = 0; i <= 9; i++)
        {
            for (int j = 0; j <= 9; j++)
            {
                dic_pack.Add(i + "." + j, r[i * 10 + j].ToString());
            }
        }

        for (int i = 0; i <= 9; i++)
        {
            for (int j = 0; j <= 9; j++)
            {
                dic_unpack.Add(r[i * 10 + j].ToString(), i + "." + j);
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {

        //Set time send pos
        InvokeRepeating("CreAI", 1f, 0.5f);
    }
    void CreAI()
    {
        if (!PhotonNetwork.InRoom)
            return;
        if (!PhotonNetwork.IsMasterClient)
            return;

    
        // Flipped on every call, so positions are written only in every other half-second window.
        if (!warp)
        {
            warp = true;
        }
        else
        {
            warp = false;
        }

        if (GameObject.FindGameObjectsWithTag("AI").Length < maxzom)
        {
            // Scene objects belong to the room. The instantiation data carries a name built from a
            // random number and a random index into spr_human. Integer RandomRange excludes its
            // max, so x falls in -40..39 and y in -25..24.
            PhotonNetwork.InstantiateSceneObject("AI01", new Vector3(UnityEngine.Random.RandomRange(-40, 40), UnityEngine.Random.RandomRange(-25, 25), 0), Quaternion.identity, 0, new object[] { "gust" + UnityEngine.Random.RandomRange(100, 10000) ,UnityEngine.Random.RandomRange(0, D3Scr_GameData.In.spr_human.Count)});
        }
    }
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting && warp)
        {
            string posIntroduce = string.Empty;
            //loop all
            for (int i = 0; i < bots.Count; i++)
            {
                // With the invariant "f1" format, 12.3 prints as "12.3". Its last three characters
                // "2.3" are replaced by dic_pack["2.3"], which leaves "1" plus one character. A
                // value of 2.3 shrinks to a single character, and -5.0 becomes "-" plus one
                // character.
                string a = bots[i].position.x.ToString("f1", CultureInfo.InvariantCulture).Substring(bots[i].position.x.ToString("f1", CultureInfo.InvariantCulture).Length - 3, 3);
                a = bots[i].position.x.ToString("f1", CultureInfo.InvariantCulture).Replace(a, dic_pack[a]);
                string b = bots[i].position.y.ToString("f1", CultureInfo.InvariantCulture).Substring(bots[i].position.y.ToString("f1", CultureInfo.InvariantCulture).Length - 3, 3);
                b = bots[i].position.y.ToString("f1", CultureInfo.InvariantCulture).Replace(b, dic_pack[b]);
                string c = bots[i].position.z.ToString("f1", CultureInfo.InvariantCulture).Substring(bots[i].position.z.ToString("f1", CultureInfo.InvariantCulture).Length - 3, 3);
                c = bots[i].position.z.ToString("f1", CultureInfo.InvariantCulture).Replace(c, dic_pack[c]);

                //write
                posIntroduce = posIntroduce.Insert(posIntroduce.Length, a + b + c);

            }

            stream.Serialize(ref warp);
            stream.Serialize(ref posIntroduce);

        }
        else if (!stream.IsWriting)
        {

            //Get $posIntroduce from mast recive
            string posIntroduce = Vector3.zero.ToString();
            // The reads follow the writer's order. warp arrives true, which tells Update that new
            // data is waiting.
            stream.Serialize(ref warp);
            stream.Serialize(ref posIntroduce);

            latestCorrectPos = posIntroduce;//cache

            // Expands each packed character in place: its "d.d" text is inserted at i, the
            // original character, now at i + 3, is deleted, and i skips past the inserted text.
            for (int i = 0; i < latestCorrectPos.Length; i++)
            {
                if (dic_unpack.ContainsKey(latestCorrectPos[i].ToString()))
                {
                    latestCorrectPos = latestCorrectPos.Insert(i, dic_unpack[latestCorrectPos[i].ToString()]);
                    latestCorrectPos = latestCorrectPos.Remove(i + 3, 1);
                    i += 2;
                }
            }



            //latestCorrectPos cache to split
            floats = Regex.Split(latestCorrectPos,@"(-?\d+\.\d{1})").Where(p => !string.IsNullOrEmpty(p)).ToList();

            //get float from list, sort to new pos
            for (int i = 0; i < bots.Count && floats.Count == bots.Count * 3; i++)
            {
                // The split keeps the captured tokens, so "12.34.5-5.0" yields "12.3", "4.5" and
                // "-5.0". Unless there are exactly three tokens per bot, no entry is changed.
                // new_pos must already hold bots.Count items, because the indexer cannot grow the
                // list.
                new_pos[i] = new Vector3(float.Parse(floats[i * 3], CultureInfo.InvariantCulture), float.Parse(floats[i * 3 + 1], CultureInfo.InvariantCulture), float.Parse(floats[i * 3 + 2], CultureInfo.InvariantCulture));
            }
        }
    }

    public void Update()
    {
        if (PhotonNetwork.IsMasterClient)
            return;
        if (!PhotonNetwork.InRoom)
            return;
        //old pos vs new pos
       
        if (warp)
        {
            // Applying waits until both lists have the same length. warp stays set, so the check
            // runs again next frame.
            if (new_pos.Count != bots.Count)
                return;

            for (int i = 0; i < bots.Count && floats.Count == bots.Count * 3; i++)
            {
                if (new_pos[i] == bots[i].position)
                    continue;
                // The distance ignores z. Smaller drift is left alone, and a bot is only snapped
                // when it is more than 5 units off.
                if (Vector2.Distance(bots[i].transform.position, new_pos[i]) > 5)
                {
                    //replace item
                    bots[i].transform.position = new_pos[i];
                }
            }
            
            warp = false;
        }
        
    }
}
