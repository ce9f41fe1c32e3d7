/*
 * Drives one networked character. The owning client reads keyboard, joystick and touch input to
 * move the character, to pick the nearest tapped Player or AI as follow_kill, and to attack or eat
 * that target through RPCs sent to all clients. The RPC handlers run on every copy and set death,
 * stun and effects. team and int_hero are streamed from the owner, and every copy's Update
 * re-skins the sprites when int_hero changes. Hunger (_eat) drains each second and switches
 * int_hero between a human look and the team form (-1).
 */
using Photon.Pun;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Rendering;

public class Player_Move : MonoBehaviourPun, IPunObservable
{
    /// <summary>
    /// Maximum units moved per second; it is scaled by Time.deltaTime in the MoveTowards step.
    /// </summary>
    [SerializeField] private float mspeed;
    /// <summary>
    /// Players set up here are "V" or "W". "B" is also tested for targets and marks the side that
    /// can be eaten.
    /// </summary>
    public string team;
    public string nickname;
    public int score;
  
    private Transform tr;
    private float last_x;

    /// <summary>
    /// Hunger meter: time_eat removes 2 per second, a successful eat refills it to _eatmax, and the
    /// slider shows _eat / _eatmax.
    /// </summary>
    public float _eat;
    public float _eatmax;

    //อlock
    public float Time_Block;

    /// <summary>
    /// Full length of the current cooldown, so both cooldown bars show Time_Block / Time_Block_Max.
    /// It is set together with Time_Block: 5 after spawn or eat, 7 after an attack.
    /// </summary>
    public float Time_Block_Max;

    /// <summary>
    /// Seconds of stun or death left. While it is 0 or more, the owner's Update stops before
    /// targeting, actions and movement.
    /// </summary>
    public float Time_Stun;
    /// <summary>
    /// When true, the owner's Update returns right after refreshing sorting and sprites.
    /// </summary>
    public bool bool_stun;

    /// <summary>
    /// Random human look picked at spawn; time_eat restores it while the character is fed and
    /// alive.
    /// </summary>
    public int int_hero_defaul;
    /// <summary>
    /// Current look: an index into spr_human, or -1 for the team form.
    /// </summary>
    public int int_hero;
    /// <summary>
    /// Last look applied; Update compares it with int_hero so the sprites change only when the
    /// value does.
    /// </summary>
    public int int_hero_temp;

    /// <summary>
    /// Marker that the attacker's client switches on while this object is its follow_kill.
    /// </summary>
    public GameObject obj_lock;

    public SpriteRenderer s_hat;
    public SpriteRenderer s_head;
    public SpriteRenderer s_body;
    public SpriteRenderer s_hand;

    public SortingGroup sortingG;

    public Animator anim;

    /// <summary>
    /// Enemy whose distance is shown in txt_mata. send_hero fills it when it is null, and an attack
    /// clears it.
    /// </summary>
    public Transform hero_tag;
    /// <summary>
    /// Target picked by touch. Attack, eat and lock_kill act on it only within 5 units.
    /// </summary>
    public Transform follow_kill;
    private Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Hands the master role to this view's owner when the local client is not the master.
    /// </summary>
    private void setMaster()
    {
        if (!PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.SetMasterClient(photonView.Owner);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Actions start on a 5 s cooldown after spawn.
        Time_Block = 5;
        Time_Block_Max = 5;

        anim = GetComponent<Animator>();
        sortingG = GetComponent<SortingGroup>();
        tr = transform;
        // -1 differs from every valid index, so a human index present at the first Update is
        // applied at once.
        int_hero_temp = -1;

        if (photonView.IsMine)
        {
            // Integer RandomRange excludes the max, which gives a valid spr_human index.
            int_hero = UnityEngine.Random.RandomRange(0, D3Scr_GameData.In.spr_human.Count);
            int_hero_defaul = int_hero;

            // Any saved team other than "W", including none, becomes "V".
            if (PlayerPrefs.GetString("team") == "W")
            {
                team = "W";
            }
            else
            {
                team = "V";
            }

            nickname = PlayerPrefs.GetString("name");

            //Camera
            FollowTarget.In.target = this.transform;

            // Both timers run only on the owner: hunger ticks every second and send_hero every 10
            // s, each starting after 1 s.
            InvokeRepeating("time_eat", 1f, 1f);
            InvokeRepeating("send_hero", 1f, 10f);

            // The player's own side logo goes in img_head and the opposing side logo in
            // img_wanted.
            if (team == "V")
            {
                UI_Player.In.img_head.sprite = D3Scr_GameData.In.spr_logo_vam;
                UI_Player.In.img_wanted.sprite = D3Scr_GameData.In.spr_logo_wolf;
            }
            else
            {
                UI_Player.In.img_head.sprite = D3Scr_GameData.In.spr_logo_wolf;
                UI_Player.In.img_wanted.sprite = D3Scr_GameData.In.spr_logo_vam;
            }
        }
        else
        {
            // Remote copies take the name from the Photon owner, while the owner uses the saved
            // name.
            nickname = photonView.Owner.NickName;
        }
    }
    
    private void send_hero()
    {
        // RpcTarget.All includes this client, so every copy of this player, the local one too,
        // receives the owner's score.
        photonView.RPC("setscore", RpcTarget.All, score);
        // Picks the first Player on the opposing side: W hunts V and V hunts W. Own-team players
        // and "B" are skipped.
        if (hero_tag == null)
        {
            GameObject[] player = GameObject.FindGameObjectsWithTag("Player");

            if (team == "W")
            {
                for (int j = 0; j < player.Length; j++)
                {
                    if (player[j].GetComponent<Player_Move>().team == "V")
                    {
                        hero_tag = player[j].transform;
                        break;
                    }
                }
            }
            if (team == "V")
            {
                for (int j = 0; j < player.Length; j++)
                {
                    if (player[j].GetComponent<Player_Move>().team == "W")
                    {
                        hero_tag = player[j].transform;
                        break;
                    }
                }
            }
        }
        // Falls back to the first opposing AI when no such player exists.
        if (hero_tag == null)
        {
            GameObject[] player = GameObject.FindGameObjectsWithTag("AI");

            if (team == "W")
            {
                for (int j = 0; j < player.Length; j++)
                {
                    if (player[j].GetComponent<AI_Move>().team == "V")
                    {
                        hero_tag = player[j].transform;
                        break;
                    }
                }
            }
            if (team == "V")
            {
                for (int j = 0; j < player.Length; j++)
                {
                    if (player[j].GetComponent<AI_Move>().team == "W")
                    {
                        hero_tag = player[j].transform;
                        break;
                    }
                }
            }
        }

        // When the master's ping is over 500 ms and others are present, the master role passes to
        // the next player in the room.
        if (PhotonNetwork.InRoom && PhotonNetwork.IsMasterClient && PhotonNetwork.GetPing() > 500 && PhotonNetwork.CurrentRoom.PlayerCount > 1)
        {
            PhotonNetwork.SetMasterClient(PhotonNetwork.LocalPlayer.GetNext());
        }

    }
    /// <summary>
    /// Example with _eatmax 100, starting full: after 50 ticks _eat is 0, and the 51st tick gives
    /// -2. The look then turns to -1 and _eat is clamped to 0. Each later tick repeats this until
    /// an eat refills the meter.
    /// </summary>
    void time_eat()
    {
        _eat -= 2;
        if (_eat < 0)
        {
            int_hero = -1;
        }
        else if (!anim.GetBool("_dead"))
        {
            // While the character is fed and not dead, the human look returns; a dead character
            // keeps its form.
            int_hero = int_hero_defaul;
        }
        // The clamp comes after the test, so an empty meter still goes negative on the next tick.
        if (_eat < 0)
        {
            _eat = 0;
        }
    }
    public void setHeroHuman(int index)
    {
        // -1 shows the first vampire or wolf look for the team. -1 on "B" and out-of-range indexes
        // leave the sprites unchanged.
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
        else if (index > -1 && index < D3Scr_GameData.In.spr_human.Count)
        {
            s_hat.sprite = D3Scr_GameData.In.spr_human[index].spr_hat;
            s_head.sprite = D3Scr_GameData.In.spr_human[index].spr_head;
            s_body.sprite = D3Scr_GameData.In.spr_human[index].spr_body;
            s_hand.sprite = D3Scr_GameData.In.spr_human[index].spr_hand;
        }
    }
    /// <summary>
    /// index must be valid for spr_vam; setHeroHuman only passes 0 here and in setHeroWolf.
    /// </summary>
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

    /// <summary>
    /// Enables the attack and eat buttons within 5 units and disables them beyond that. With no
    /// target, the buttons keep their state.
    /// </summary>
    private void lock_kill()
    {
        if (follow_kill != null)
        {
            if (Vector2.Distance(follow_kill.position, transform.position) < 5f)
            {
                UI_Player.In.onAtk_Eat();
            }
            else
            {
                UI_Player.In.offAtk_Eat();
            }
        }
    }

    /// <summary>
    /// Scheduled 7 s after a_atk on every copy. Only the owner destroys the networked object, which
    /// removes it for all clients. The owner then shows the end panel and calls dely_exit.
    /// </summary>
    void delay_dead()
    {
        if (photonView.IsMine)
        {
            PhotonNetwork.Destroy(gameObject);
            UI_Player.In.panel_end.active = true;
            Connect_Game.In.dely_exit();
        }
    }
    /// <summary>
    /// Runs on every client when this character is killed. It marks the character dead, stuns it
    /// for 10 s, shows a 5 s effect, switches it to the team form and schedules delay_dead.
    /// </summary>
    [PunRPC]
    void a_atk(int id_atk, PhotonMessageInfo info)
    {
        anim.SetBool("_dead", true);
        Time_Stun = 10f;

        GameObject eff_at = (GameObject)Instantiate(Resources.Load("Eff_Atk"), transform.position, Quaternion.identity);
        eff_at.transform.SetParent(transform, true);
        Destroy(eff_at.gameObject, 5);

        int_hero = -1;

        Invoke("delay_dead", 7);

        if (photonView.IsMine)
        {
            // The sound is made only on the owner's device and is destroyed after 8 s.
            Destroy(Instantiate(Resources.Load("Sound/S_Haha"), transform.position, Quaternion.identity), 8);
        }
      

        // If the attacker's view is gone, no kill log is shown. Child 0 of the log gets the
        // killer's name and child 2 gets this character's name. Other tags leave the killer's name
        // empty.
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

            GameObject msg_kill = (GameObject)Instantiate(Resources.Load("Log_kill"), Vector3.zero, Quaternion.identity);
            msg_kill.transform.SetParent(UI_Player.In.panel_log.transform, false);

            msg_kill.transform.GetChild(0).GetComponent<Text>().text = nick_atk;
            msg_kill.transform.GetChild(2).GetComponent<Text>().text = nickname;

            Destroy(msg_kill.gameObject, 4);
            
            
        }




    }
    /// <summary>
    /// Being eaten marks the character dead and stunned for 10 s, but no delay_dead is scheduled,
    /// so the object stays.
    /// </summary>
    [PunRPC]
    void a_eat(PhotonMessageInfo info)
    {
        anim.SetBool("_dead", true);

        Time_Stun = 10;
        GameObject eff_eat = (GameObject)Instantiate(Resources.Load("Eff_Eat"), transform.position, Quaternion.identity);
        eff_eat.transform.SetParent(transform, true);
        Destroy(eff_eat.gameObject, 5);
        int_hero = -1;
    }
    /// <summary>
    /// The smoke effect shows on every copy; the scream plays only for the owner.
    /// </summary>
    [PunRPC]
    void a_smok()
    {
        GameObject eff_stun = (GameObject)Instantiate(Resources.Load("Eff_Smok"), transform.position, Quaternion.identity);
        eff_stun.transform.SetParent(transform, true);
        Destroy(eff_stun.gameObject, 5);

        if (photonView.IsMine)
        {
            Destroy(Instantiate(Resources.Load("Sound/S_SCREAM"), transform.position, Quaternion.identity), 8);
        }

    }
    /// <summary>
    /// Stuns for 5 s. a_smok is called directly because every client already runs this RPC. The
    /// owner also empties its hunger and takes the team form.
    /// </summary>
    [PunRPC]
    void a_stun()
    {
        Time_Stun = 5;
        GameObject eff_stun = (GameObject)Instantiate(Resources.Load("Eff_Stun"), transform.position, Quaternion.identity);
        eff_stun.transform.SetParent(transform, true);
        Destroy(eff_stun.gameObject, 5);

        a_smok();
        if (photonView.IsMine)
        {
            _eat = 0;
            int_hero = -1;
            Destroy(Instantiate(Resources.Load("Sound/S_Stun"), transform.position, Quaternion.identity), 5);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Lower y draws in front: y = 3.7 gives order -3, and y = -2.5 gives 2 because the cast
        // truncates toward zero.
        sortingG.sortingOrder = -(int)(tr.position.y);

        // Runs on all copies, before the owner check, so looks streamed from the owner show on
        // remote clients.
        if (int_hero != int_hero_temp)
        {
            int_hero_temp = int_hero;
            setHeroHuman(int_hero);
        }


        if (!photonView.IsMine || bool_stun)
            return;


        if (hero_tag != null)
        {
            float dis = Vector2.Distance(hero_tag.position, transform.position);
            // Beyond 7 units the text shows a direction arrow and the rounded distance. At x = 10,
            // with the target at x = 0 and the same y, it reads "<10m". Within 7 units it keeps
            // its last text and turns red.
            if (dis > 7)
            {
                string a = transform.position.x > hero_tag.position.x ? "<" : ">";
                UI_Player.In.txt_mata.text = a + Vector2.Distance(hero_tag.position, transform.position).ToString("F0") + "m";
                UI_Player.In.txt_mata.color = Color.white;
            }
            else
            {
                UI_Player.In.txt_mata.color = Color.red;
            }
        }
        else
        {
            UI_Player.In.txt_mata.text = "??";
        }

        //UI Row lock
        UI_Player.In.Ban_Atk.fillAmount = Time_Block / Time_Block_Max;
        UI_Player.In.Ban_Eat.fillAmount = Time_Block / Time_Block_Max;

        //UI HP
        UI_Player.In.slider_eat.value = _eat / _eatmax;

      

        // The cooldown runs down even during a stun, because this step comes before the stun
        // return.
        if(Time_Block > 0)
        {
            Time_Block -= Time.deltaTime;
        }

        // Once Time_Stun drops below 0, it stays there until an RPC sets it again.
        if (Time_Stun >= 0)
        {
            Time_Stun -= Time.deltaTime;
            return;
        }
        lock_kill();
        // Attack (Space or Atk button). Any target whose team is not this player's is killed with
        // a_atk and adds a point. Owners are only V or W, so "B" targets count too. A same-team
        // target stuns both sides. An untagged target gets an empty team and counts as an enemy.
        if (Time_Block <= 0)
        {
            if (Input.GetKeyDown(KeyCode.Space) || UltimateButton.GetButtonDown("Atk"))
            {
                if (follow_kill != null && Vector2.Distance(follow_kill.position, transform.position) < 5f)
                {
                    //check team
                    string team_at = string.Empty;
                    //AI
                    if(follow_kill.transform.tag == "AI")
                    {
                        team_at = follow_kill.GetComponent<AI_Move>().team;
                    }
                    if (follow_kill.transform.tag == "Player")
                    {
                        team_at = follow_kill.GetComponent<Player_Move>().team;
                    }

                    //Human i don't attack
                    if (team_at == "B" || team_at != team)
                    {
                        // AllViaServer routes the RPC through the server, so the sender runs it in
                        // the same order as every other client.
                        follow_kill.GetComponent<PhotonView>().RPC("a_atk", RpcTarget.AllViaServer, photonView.ViewID);
                       
                        if(team_at != team)
                        {
                            score += 1;
                            UI_Player.In.score_player.text = "KILL:" + score;
                            UI_Player.In.score_end.text = "KILL:" + score;
                        }
                        
                    }
                    //Same at team
                    else if (team_at == team)
                    {
                        follow_kill.GetComponent<PhotonView>().RPC("a_stun", RpcTarget.AllViaServer);
                        photonView.RPC("a_stun", RpcTarget.AllViaServer);
                    }

                    // hero_tag is cleared so send_hero picks again, the cooldown becomes 7 s and
                    // the target's marker is hidden. follow_kill itself is kept.
                    hero_tag = null;
                    Time_Block = 7;
                    Time_Block_Max = 7;

                    if (follow_kill.GetComponent<AI_Move>() != null)
                    {
                        follow_kill.GetComponent<AI_Move>().obj_lock.active = false;
                    }
                    if (follow_kill.GetComponent<Player_Move>() != null)
                    {
                        follow_kill.GetComponent<Player_Move>().obj_lock.active = false;
                    }
                }
            }
        }

        //ย rang
        if (Time_Block <= 0)
        {
            // Eat (F or Eat button). A "B" target is eaten and hunger is refilled. A same-team
            // target is stunned, and an enemy target stuns this player instead. The cooldown then
            // becomes 5 s. If an attack fired this frame, Time_Block is already raised and this
            // block is skipped.
            if (Input.GetKeyDown(KeyCode.F) || UltimateButton.GetButtonDown("Eat"))
            {
                if (follow_kill != null && Vector2.Distance(follow_kill.position, transform.position) < 5f)
                {
                    //check team
                    string team_at = string.Empty;
                    //AI
                    if (follow_kill.transform.tag == "AI")
                    {
                        team_at = follow_kill.GetComponent<AI_Move>().team;
                    }
                    if (follow_kill.transform.tag == "Player")
                    {
                        team_at = follow_kill.GetComponent<Player_Move>().team;
                    }
                    //Human i don't reat
                    if (team_at == "B")
                    {
                        follow_kill.GetComponent<PhotonView>().RPC("a_eat", RpcTarget.AllViaServer);

                        _eat = _eatmax;

                    }
                    //Same at team i will stun park a win
                    else if (team_at == team)
                    {
                        follow_kill.GetComponent<PhotonView>().RPC("a_stun", RpcTarget.AllViaServer);
                    }
                    //Not same i will stun my self
                    else if (team_at != team)
                    {
                        photonView.RPC("a_stun", RpcTarget.AllViaServer);
                    }
                    Time_Block = 5;
                    Time_Block_Max = 5;



                    if (follow_kill.GetComponent<AI_Move>() != null)
                    {
                        follow_kill.GetComponent<AI_Move>().obj_lock.active = false;
                    }
                    if (follow_kill.GetComponent<Player_Move>() != null)
                    {
                        follow_kill.GetComponent<Player_Move>().obj_lock.active = false;
                    }
                }
            }
        }

        
        // Each new touch box-casts a 5 by 5 area at its world point and keeps the nearest living
        // Player or AI, other than self, as follow_kill.
        int counter = Input.touchCount;

        //Loop Touch
        for (int i = 0; i < counter; i++)
        {
            //Find Touch Position
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                Ray worldRay = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit2D[] hit2d = Physics2D.BoxCastAll(worldRay.origin, new Vector2(5, 5), 0, Vector2.zero);
           
                // 1000 marks that nothing has been picked yet during this touch.
                float min_dis = 1000;
                
                for(int a = 0; a < hit2d.Length; a++)
                {
                    //chekc target

                    if ((hit2d[a].collider.transform.tag == "Player" || hit2d[a].collider.transform.tag == "AI") && hit2d[a].collider.gameObject != gameObject)
                    {
                        //ลบ
                        if(follow_kill != null)
                        {
                            if (follow_kill.GetComponent<AI_Move>() != null)
                            {
                                follow_kill.GetComponent<AI_Move>().obj_lock.active = false;
                            }
                            if (follow_kill.GetComponent<Player_Move>() != null)
                            {
                                follow_kill.GetComponent<Player_Move>().obj_lock.active = false;
                            }
                            // Only the target from before this touch is dropped; one picked in this touch is kept.
                            if (min_dis == 1000)
                            {
                                follow_kill = null;
                            }
                        }
                        //ลบ

                        //check dead
                        if (hit2d[a].collider.GetComponent<Animator>().GetBool("_dead"))
                            continue;

                        // Vector2 drops z, so only the x and y distance from the touch point
                        // counts.
                        float dis = Vector2.Distance(worldRay.origin, hit2d[a].collider.transform.position);

                        if (dis < min_dis && hit2d[a].collider.GetComponent<AI_Move>() != null)
                        {
                            min_dis = dis;
                            follow_kill = hit2d[a].collider.transform;

                          


                        }
                        if (dis < min_dis && hit2d[a].collider.GetComponent<Player_Move>() != null)
                        {
                            min_dis = dis;
                            follow_kill = hit2d[a].collider.transform;
                        }

                    }

                    // The marker of the current pick is shown after each hit, so the final target
                    // ends with its marker on.
                    if (follow_kill != null)
                    {
                        if (follow_kill.GetComponent<AI_Move>() != null)
                        {
                            follow_kill.GetComponent<AI_Move>().obj_lock.active = true;
                        }
                        if (follow_kill.GetComponent<Player_Move>() != null)
                        {
                            follow_kill.GetComponent<Player_Move>().obj_lock.active = true;
                        }
                    }

                }


            }
        }

        


        ///////---Move---//////.
        if (anim.GetBool("_dead"))
            return;
        // Keyboard axes are read first; an active joystick overrides them.
        Vector2 dir = Vector2.zero;
        dir.x = Input.GetAxis("Horizontal");
        dir.y = Input.GetAxis("Vertical");

        if (UltimateJoystick.GetJoystickState("Move"))
        {
            dir.x = UltimateJoystick.GetHorizontalAxis("Move");
            dir.y = UltimateJoystick.GetVerticalAxis("Move");
        }
        //animation
        anim.SetFloat("_speed", dir.magnitude);
        // The 0.1 dead zone keeps the last facing when input is near zero.
        if (dir.x > 0.1f)
        {
            this.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (dir.x < -0.1f)
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
        }

        // MoveTowards caps the step at mspeed * deltaTime and at the input length. With mspeed 5
        // at 50 fps, a full push moves 0.1 units.
        transform.position = Vector2.MoveTowards(transform.position, transform.position + (Vector3)dir, mspeed * Time.deltaTime);

        // Keeps the character inside x -40..40 and y -30..30, on z = 0.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -40, 40), Mathf.Clamp(transform.position.y, -30, 30), 0);
    }
    /// <summary>
    /// Receives the score that send_hero broadcasts and sets it on each copy.
    /// </summary>
    [PunRPC]
    void setscore(int new_score, PhotonMessageInfo info)
    {
        score = new_score;
    }
    /// <summary>
    /// The owner writes team and then int_hero; receivers read the same fields in the same order.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            stream.Serialize(ref team);
            stream.Serialize(ref int_hero);

        }
        else
        {

            stream.Serialize(ref team);
            stream.Serialize(ref int_hero);
        }
    }
}
