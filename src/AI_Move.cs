/*
 * Runs one networked computer-controlled character that wanders the map, hunts nearby characters
 * and reacts to attacks. On the owning client, target picks a random point near a map node for a
 * NavMeshAgent2D to walk to. Every 10 s, target_kill scans a 5×5 box around the bot and calls
 * ai_kill or ai_eat. Those results reach every client through RPCs sent via the server (a_atk,
 * a_eat, a_stun, dead_begin). team, bool_stop, int_hero and vac3Target are streamed in
 * OnPhotonSerializeView. Each bot adds itself to the parallel lists bots and new_pos in
 * NetworkMoveBots when instantiated and takes itself out when destroyed.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;
//查询点包围盒内的碰撞体

public class AI_Move : MonoBehaviourPun, IPunObservable, IPunInstantiateMagicCallback

{
    /// <summary>
    /// Set to _eatmax after a successful eat and reset to 0 when this bot's owner is stunned. Below
    /// 10, target_kill always eats; from 10 up it picks kill or eat at even odds.
    /// </summary>
    public float _eat;
    public float _eatmax;
    /// <summary>
    /// Seconds of stun left. While it is 0 or more, the owner forces bool_stop. a_atk and a_eat set
    /// it to 10 and a_stun sets it to 5. Because it starts at 0, the bot is held for one frame
    /// before the count goes negative.
    /// </summary>
    public float Time_Stun = 0;

    /// <summary>
    /// Start resets this to "B" and may change it to "V" or "W". Only "V" and "W" bots run the
    /// hunting scan, and targets on team "B" are the ones that get eaten.
    /// </summary>
    public string team = "B";
    public string nickname;
    /// <summary>
    /// Skin index taken from the instantiation data and restored after an eat or a respawn.
    /// </summary>
    public int int_hero_defaul =  0;
    /// <summary>
    /// Current skin index. -1 switches a "V" or "W" bot to its monster sprites. A negative value
    /// marks the bot as a priority target for other teams in target_kill.
    /// </summary>
    public int int_hero = 0;
    /// <summary>
    /// Last index applied to the sprites. Update compares it with int_hero so that sprites are only
    /// reassigned on a change.
    /// </summary>
    public int int_hero_temp = 0;
    public int score = 0;
    public GameObject obj_lock;
    public GameObject follow_kill;
    public SpriteRenderer s_hat, s_head, s_body, s_hand;
    public UnityEngine.Rendering.SortingGroup sortingG;
    public Animator anim;
    Transform tr;
    public Vector3 vac3Target_warp;
    public Vector3 vac3Target;
    [SerializeField] float mspeed = 3;
    bool bool_stop = false;
    NetworkMoveBots enemy_manager;
    NavMeshAgent2D nav2D;

    void Awake()
    {
        enemy_manager = FindObjectOfType<NetworkMoveBots>();
    }
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        enemy_manager = FindObjectOfType<NetworkMoveBots>();
        // Both entries are appended together, so a bot and its position share one index in the two
        // lists; OnDestroy relies on this.
        enemy_manager.new_pos.Add(transform.position);
        enemy_manager.bots.Add(transform);

        // The data must hold the nickname at index 0 and a boxed int skin index at index 1,
        // otherwise the cast fails.
        object[] data = photonView.InstantiationData;
        nickname = data[0].ToString();
        int_hero_defaul = (int)data[1];
        int_hero = int_hero_defaul;
    }
  

    void OnDestroy()
    {
        // The index is looked up before Remove, because the removal shifts later entries. If the
        // bot is not found, FindIndex returns -1 and new_pos is left untouched.
        int index = enemy_manager.bots.FindIndex(delegate (Transform x)
        {
            return x == transform;
        });
        enemy_manager.bots.Remove(transform);
        if (index >= 0)
        {
            enemy_manager.new_pos.RemoveAt(index);
        }
    }

    /// <summary>
    /// Seconds of death left before respawn; a_atk and a_eat set it to 5.
    /// </summary>
    float time_dead = 0;
    void target_kill()
    {
        if (photonView.IsMine)
            if (!anim.GetBool("_dead"))
            {
                if (team == "V" || team == "W")
                {
                    follow_kill = null;
                    bool stun_go = false;
					// A zero-distance BoxCastAll returns every collider overlapping a 5×5 box
					// centred on the bot.
					RaycastHit2D[] hit2d = Physics2D.BoxCastAll(transform.position, new Vector2(5, 5), 0f, Vector2.zero);
					for (int k = 0; k < hit2d.Length; k++)
                    {
                        // Dead characters and this bot itself are skipped. A target on another
                        // team with a negative int_hero wins at once and ends the scan. Otherwise
                        // follow_kill keeps the last living candidate seen.
                        if (hit2d[k].collider.transform.tag == "Player" || hit2d[k].collider.transform.tag == "AI")
                        {
                            if (hit2d[k].collider.gameObject != gameObject)
                            {
                                if (hit2d[k].collider.GetComponent<Animator>().GetBool("_dead")) { continue; }
                                if (hit2d[k].collider.transform.tag == "AI")
                                {
                                    AI_Move _s = hit2d[k].collider.GetComponent<AI_Move>();
                                    if (_s.int_hero < 0 && _s.team != team)
                                    {
                                        follow_kill = _s.gameObject;
                                        stun_go = true;
                                        break;
                                    }
                                    else
                                    {

                                        follow_kill = _s.gameObject;
                                    }

                                }
                                if (hit2d[k].collider.transform.tag == "Player")
                                {
                                    Player_Move _s = hit2d[k].collider.GetComponent<Player_Move>();
                                    if (_s.int_hero < 0 && _s.team != team)
                                    {
                                        follow_kill = _s.gameObject;
                                        stun_go = true;
                                        break;
                                    }
                                    else
                                    {

                                        follow_kill = _s.gameObject;
                                    }
                                }
                            }
                        }
                    }
                    if (follow_kill != null)
                    {
                        if (stun_go)
                        {
                            ai_kill();
                        }
                        else
                        {
                            if (_eat < 10)
                            {
                                ai_eat();
                            }
                            else
                            {
                                // The int overload returns 0 to 9, so values below 5 give a 50%
                                // chance of attacking instead of eating.
                                if (Random.RandomRange(0, 10) < 5)
                                {
                                    ai_kill();
                                }
                                else
                                {
                                    ai_eat();
                                }
                            }
                        }
                    }
                }
            }
    }
    [PunRPC]
    void setscore(int new_score, PhotonMessageInfo info)
    {
        score = new_score;
    }
    void target()
    {
        // Only the owner picks targets; other clients receive vac3Target through serialization.
        if (photonView.IsMine)
        {
            // The score is pushed to everyone each time a new target is chosen, so other clients
            // see it at most one wander interval late.
            photonView.RPC("setscore", RpcTarget.All, score);
            bool_stop = false;
            Transform node = UI_Player.In.obj_Node[Random.RandomRange(0, UI_Player.In.obj_Node.Length)].transform;


            vac3Target = node.position;

            // The offset lies within the node's CircleCollider2D radius, or within 1 unit if the
            // node has none. For example, with a radius of 2 the goal lands up to 2 units from the
            // node centre.
            vac3Target += (Vector3)UnityEngine.Random.insideUnitCircle * (node.GetComponent<CircleCollider2D>() == null ? 1f : node.GetComponent<CircleCollider2D>().radius);


            nav2D.destination = vac3Target;
        }
    }
    void ai_kill()
    {
        string team_at = string.Empty;
        if (follow_kill.transform.tag == "AI")
        {
            team_at = follow_kill.GetComponent<AI_Move>().team;
        }
        if (follow_kill.transform.tag == "Player")
        {
            team_at = follow_kill.GetComponent<Player_Move>().team;
        }
        // A human, or a bot on another team, is attacked and the score rises whenever the target's
        // team differs. For example, a "V" bot that meets a "B" human sends a_atk and scores 1.
        // Meeting another "V" stuns both of them instead.
        if (team_at == "B" ||(team_at != "B" && team_at != team)  )
        {
            follow_kill.GetComponent<PhotonView>().RPC("a_atk", RpcTarget.AllViaServer, photonView.ViewID);
            if (team_at != team)
            {
                score++;
            }
        }
        else if (team_at == team)
        {
            follow_kill.GetComponent<PhotonView>().RPC("a_stun", RpcTarget.AllViaServer);
            photonView.RPC("a_stun", RpcTarget.AllViaServer);
        }
    }
    void ai_eat()
    {
        string team_at = string.Empty;
        if (follow_kill.transform.tag == "AI")
        {
            team_at = follow_kill.GetComponent<AI_Move>().team;
        }
        if (follow_kill.transform.tag == "Player")
        {
            team_at = follow_kill.GetComponent<Player_Move>().team;
        }
        // Eating a human restores this bot's own human skin and refills _eat. Trying to eat a
        // teammate stuns the teammate. Trying to eat the other monster team stuns this bot.
        if (team_at == "B")
        {
            follow_kill.GetComponent<PhotonView>().RPC("a_eat", RpcTarget.AllViaServer);
            int_hero = int_hero_defaul;
            _eat = _eatmax;
        }
        else if (team_at == team)
        {
            follow_kill.GetComponent<PhotonView>().RPC("a_stun", RpcTarget.AllViaServer);
        }
        else if (team_at != team)
        {
            photonView.RPC("a_stun", RpcTarget.AllViaServer);
        }
    }
    void Start()
    {
        nav2D = GetComponent<NavMeshAgent2D>();
        anim = this.GetComponent<Animator>();
        sortingG = GetComponent<UnityEngine.Rendering.SortingGroup>();
        tr = transform;
        // The int overload gives a wander interval of 10 to 24 seconds, fixed once per bot.
        InvokeRepeating("target", 1.0f, Random.RandomRange(10, 25));
        InvokeRepeating("target_kill", 1.0f, 10);
        int_hero_temp = -1;
        team = "B";
        if (photonView.IsMine)
        {
            // The team comes from how many objects tagged "AI" exist when this owner starts. With
            // 5 or 9 the bot becomes "W"; with 6 or 8 it becomes "V". In offline mode, 10 or 11
            // also give "W" and 13 or 14 give "V"; any other count stays "B".
            int ai_count = GameObject.FindGameObjectsWithTag("AI").Length;
            if (ai_count == 6)
            {
                team = "V";
            }
            if (ai_count == 5)
            {
                team = "W";
            }
            if (ai_count == 8)
            {
                team = "V";
            }
            if (ai_count == 9)
            {
                team = "W";
            }
            if (PhotonNetwork.OfflineMode)
            {
                if (ai_count == 10 || ai_count == 11)
                {
                    team = "W";
                }
                if (ai_count == 13 || ai_count == 14)
                {
                    team = "V";
                }
            }
        }
       
    }
    float last_x;

    void Update()
    {
        if (anim.GetBool("_dead"))
        {
            if (time_dead > 0)
            {
                time_dead -= Time.deltaTime;
            }
            else
            {
                if (photonView.IsMine)
                {
                    // Tries up to 100 random points with x from -45 to 44 and y from -25 to 24,
                    // stopping at the first one on the navmesh. That point is broadcast so that
                    // every client respawns the bot at the same place. If all 100 attempts fail,
                    // no dead_begin is sent.
                    for (int i = 0; i < 100; i++)
                    {
                        Vector3 pos = new Vector3(Random.RandomRange(-45, 45), Random.RandomRange(-25, 25), 0);
                        nav2D.Warp(pos);
                        if (nav2D.isOnNavMesh)
                        {
                            photonView.RPC("dead_begin", RpcTarget.AllViaServer, pos);
                            break;
                        }
                    }
                    anim.SetBool("_dead", false);
                }
            }
        }
        // Lower characters are drawn in front. The cast truncates toward zero, so y = 3.7 gives
        // order -3 and y = -2.2 gives order 2.
        sortingG.sortingOrder = -(int)tr.position.y;

        // This runs on every client, so skins also change when int_hero arrives through
        // serialization.
        if (int_hero != int_hero_temp)
        {
            int_hero_temp = int_hero;
            setHeroHuman(int_hero);
        }



        if (photonView.IsMine)
        {
            if (Time_Stun >= 0)
            {
                Time_Stun -= Time.deltaTime;
                bool_stop = true;
            }
            else
            {
                bool_stop = false;
            }
        }
        if (bool_stop)
        {
            nav2D.speed = 0;
        }
        else
        {
            // The destination is set again every frame, so a vac3Target streamed from the owner is
            // followed on other clients too.
            nav2D.destination = vac3Target;
            nav2D.speed = 3.5f;
        }


        if (!bool_stop)
        {

            // last_x is the x position recorded in FixedUpdate. Only horizontal movement switches on
            // the walk animation, so purely vertical movement shows as idle.
            if (last_x != tr.position.x)
            {
                anim.SetFloat("_speed", 1);

            }
            else
            {
                anim.SetFloat("_speed", 0);
            }
        }
        else
        {
            anim.SetFloat("_speed", 0);
        }

    }
    private void FixedUpdate()
    {
        sortingG.sortingOrder = -(int)tr.position.y;
        if (last_x != tr.position.x)
        {
            if (last_x > tr.position.x)
            {
                // Facing is taken only from the change in x, mirroring the sprite when the bot
                // moves left.
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            last_x = tr.position.x;
        }
    }

    [PunRPC]
    void a_atk(int id_atk, PhotonMessageInfo info)
    {
        // Runs on every client. The victim is marked dead for a 5 s respawn countdown, stunned for
        // 10 s and shown with the monster or empty look through int_hero -1.
        anim.SetBool("_dead", true);
        Time_Stun = 10;
        GameObject _Vfx = Instantiate(Resources.Load("Eff_Atk"), transform.position, Quaternion.identity) as GameObject;
        _Vfx.transform.SetParent(transform, true);
        Object.Destroy(_Vfx.gameObject, 5);
        int_hero = -1;
        time_dead = 5;
        GameObject _Sfx = Instantiate(Resources.Load("Sound/S_killSwod"), transform.position, Quaternion.identity) as GameObject;
        Object.Destroy(_Sfx, 5f);

        // id_atk is the attacker's view ID. If the attacker no longer exists, no kill log is shown.
        if (PhotonView.Find(id_atk) != null)
        {
            GameObject obj_atk = PhotonView.Find(id_atk).gameObject;
            string nick_atk = string.Empty;
            if (obj_atk.transform.tag == "AI")
            {
                nick_atk = obj_atk.GetComponent<AI_Move>().nickname;
            }
            if (obj_atk.transform.tag == "Player")
            {
                nick_atk = obj_atk.GetComponent<Player_Move>().nickname;
            }


            // Kill logs appear only when the victim is a monster. Child 0 of the log shows the
            // attacker's name and child 2 shows this bot's nickname; the log is removed after 4 s.
            if (team != "B")
            {
                GameObject _LogLive = Instantiate(Resources.Load("Log_kill"), Vector3.zero, Quaternion.identity) as GameObject;
                _LogLive.transform.SetParent(UI_Player.In.panel_log.transform, false);
                _LogLive.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = nick_atk;
                _LogLive.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text = nickname;
                Object.Destroy(_LogLive.gameObject, 4);
                
            }
        }
    }
    [PunRPC]
    void a_eat(PhotonMessageInfo info)
    {
        anim.SetBool("_dead", true);
        Time_Stun = 10;
        GameObject _Vfx = Instantiate(Resources.Load("Eff_Eat"), transform.position, Quaternion.identity) as GameObject;
        _Vfx.transform.SetParent(transform, true);
        Object.Destroy(_Vfx.gameObject, 5);
        int_hero = -1;
        time_dead = 5;
        GameObject _Sfx = Instantiate(Resources.Load("Sound/S_killSwod"), transform.position, Quaternion.identity) as GameObject;
        Object.Destroy(_Sfx, 5f);
    }
    [PunRPC]
    void a_smok()
    {
        GameObject _Vfx = Instantiate(Resources.Load("Eff_Smok"), transform.position, Quaternion.identity) as GameObject;
        _Vfx.transform.SetParent(transform, true);
        Object.Destroy(_Vfx.gameObject, 5);
    }
    [PunRPC]
    void a_stun()
    {
        // Every client plays the stun effect, but only the owner empties _eat and sets int_hero to
        // -1. That makes the bot a priority target for other teams until it eats again.
        Time_Stun = 5;
        GameObject _Vfx = Instantiate(Resources.Load("Eff_Stun"), transform.position, Quaternion.identity) as GameObject;
        _Vfx.transform.SetParent(transform, true);
        Object.Destroy(_Vfx.gameObject, 5);
        a_smok();
        if (photonView.IsMine)
        {
            _eat = 0;
            int_hero = -1;
        }
    }
    [PunRPC]
    void dead_begin(Vector3 pos)
    {
        // The position warp runs on all clients, but score and skin are reset only by the owner,
        // whose values then spread through serialization.
        if (photonView.IsMine)
        {
            score = 0;
            int_hero = int_hero_defaul;
        }
        anim.SetBool("_dead", false);
        nav2D.Warp(pos);
    }
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The field order must match on write and read. Serialize with ref both writes and reads,
        // which is why the two branches are the same.
        if (stream.IsWriting)
        {
            stream.Serialize(ref team);
            stream.Serialize(ref bool_stop);
            stream.Serialize(ref int_hero);
            stream.Serialize(ref vac3Target);
        }
        else
        {
            stream.Serialize(ref team);
            stream.Serialize(ref bool_stop);
            stream.Serialize(ref int_hero);
            stream.Serialize(ref vac3Target);
        }
    }
    public void setHeroHuman(int index)
    {
        // -1 on a "V" or "W" bot shows monster sprite set 0. -1 on a "B" bot changes nothing. Any
        // index of 0 or more loads that human sprite set, and other negative values are ignored.
        if (index == -1 && team != "B")
        {
            if (team == "V")
            {
                setHeroVam(0);
            }
            else if (team == "W")
            {
                setHeroWolf(0);
            }
            else
            {

            }
        }
        else
        {
            if (index > -1)
            {
                s_hat.sprite = D3Scr_GameData.In.spr_human[index].spr_hat;
                s_head.sprite = D3Scr_GameData.In.spr_human[index].spr_head;
                s_body.sprite = D3Scr_GameData.In.spr_human[index].spr_body;
                s_hand.sprite = D3Scr_GameData.In.spr_human[index].spr_hand;
            }
        }
    }
    public void setHeroVam(int index)
    {
        s_hat.sprite = D3Scr_GameData.In.spr_vam[index].spr_hat;
        s_head.sprite = D3Scr_GameData.In.spr_vam[index].spr_head;
        s_body.sprite = D3Scr_GameData.In.spr_vam[index].spr_body;
        s_hand.sprite = D3Scr_GameData.In.spr_vam[index].spr_hand;
    }
    public void setHeroWolf(int index)
    {
        s_hat.sprite = D3Scr_GameData.In.spr_wolf[index].spr_hat;
        s_head.sprite = D3Scr_GameData.In.spr_wolf[index].spr_head;
        s_body.sprite = D3Scr_GameData.In.spr_wolf[index].spr_body;
        s_hand.sprite = D3Scr_GameData.In.spr_wolf[index].spr_hand;
    }
}
