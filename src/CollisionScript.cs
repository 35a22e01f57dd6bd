/*
 * Runs the level flow of a driving game. Entering the trigger named "intermediate" either finishes
 * the level or, when the stored levelConditions value is 3 or 6, acts as a checkpoint that moves
 * that trigger on for the next leg. Finishing freezes the car, hides the map, camera and driving
 * buttons, plays a cutscene object and raises a flag that Update times. When that timer runs out,
 * Update tweens in a result screen whose tween callback shows an ad and then stops time. Solid
 * hits on obstacle or traffic tags end the run instead, and the flags collided, level_completed
 * and game_over keep these outcomes apart.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CollisionScript : MonoBehaviour {
    public GameObject map;
    public GameObject car;
    /// <summary>
    /// Activated when the car enters a trigger tagged hurdle; nothing in this class turns it off
    /// again.
    /// </summary>
    public GameObject instant_car;
    /// <summary>
    /// Cutscene objects: p_anim plays for levelConditions 5, anim2 for 2, 4 and 7, and anim for 1,
    /// 3, 6 and 8 and for every checkpoint.
    /// </summary>
    public GameObject p_anim;
    public GameObject anim;
    public GameObject anim2;
    public GameObject m_camera;
    /// <summary>
    /// Elapsed seconds for each timed sequence: t for isAnimStarted, t2 for isAnim2started and t3
    /// for isAnim3started. Each is reset to exactly 0 when its sequence ends, and a value of 0
    /// marks the sequence's first frame.
    /// </summary>
    public float t,t2,t3;
    public bool isAnimStarted,isAnim2started,isAnim3started,firstt;
    /// <summary>
    /// level_c, first, second and third are only declared here; firstt is the same.
    /// </summary>
    public bool level_c,first,second,third;
    public bool game_over;
    /// <summary>
    /// Set true while a checkpoint cutscene plays and cleared when Update ends it.
    /// </summary>
    public bool five;
    /// <summary>
    /// Set once the level's final trigger has been handled; every intermediate branch requires it
    /// false, so the finish cannot run twice.
    /// </summary>
    public bool collided,intermediate_collided;
    public bool level_completed;
    /// <summary>
    /// Counts finished checkpoint cutscenes. It is incremented only in Update when t2 passes 5 s,
    /// and levels 3 and 6 read it to tell which leg the car has just driven.
    /// </summary>
    public int int_count;
    /// <summary>
    /// In the Prison sequence it limits the hide step to a single frame; the end of every sequence
    /// resets it.
    /// </summary>
    public bool climbed;

	void Start () {
       
        // Timers must start at exactly 0, because Update treats a zero timer as the first frame of
        // its sequence.
        t = 0;
        t2 = 0;
        t3 = 0;

        // Cutscenes start hidden; OnTriggerEnter activates the one for the level.
        anim.SetActive(false);
        anim2.SetActive(false);
        p_anim.SetActive(false);
        
        isAnimStarted = false;
        isAnim2started = false;
        isAnim3started = false;

        collided = false;
        intermediate_collided = false;
        int_count = 0;
        climbed = false;
        game_over = false;

        // Time.timeScale and AudioListener.pause are global and survive scene reloads. Without
        // this reset, a restart after stuck or stuck2 (which stop time and pause audio) would
        // begin frozen and silent.
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    void OnTriggerEnter(Collider other)
    {

        // Read on every trigger entry and used to pick the branch below, so the level is whatever
        // value was stored before this scene started.
        int condition_check = PlayerPrefs.GetInt("levelConditions"); 
        Debug.Log("Trigger entered");
        Debug.Log("level playing is " + condition_check);

        // This runs in addition to any branch below, because the later checks test the object's
        // name rather than its tag.
        if (other.gameObject.tag == "hurdle")
        {
            print("Yes...No");
            instant_car.SetActive(true);
        }
     


        //levelConditions decide level to play 
        //character specific animation
        if (other.transform.name == "intermediate" && condition_check == 1 && !collided && !game_over)
        {
            print("level 1 collision occured");
            // Completion steps shared by most levels: make the car kinematic so physics stops
            // moving it, park it at a fixed spot facing 90 degrees, and return the intermediate
            // trigger to its local origin.
            car.GetComponent<Rigidbody>().isKinematic = true;
            Vector3 newPos = new Vector3(78.6f, 0f, 303.1f);
            car.transform.position = newPos;
            car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

            // GameObject.Find searches by name among active objects and is called once per line
            // here.
            GameObject.Find("intermediate").transform.localPosition = new Vector3(0, 0, 0);
            GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 0, 0);
            

            // The unlock happens only when playing the newest unlocked level, capped at 8. For
            // example, Level 1 with levelConditions 1 stores 2, while replaying level 1 with Level
            // 3 leaves it at 3, and Level 8 stays 8.
            int curLevel = PlayerPrefs.GetInt("Level");
            if (curLevel == PlayerPrefs.GetInt("levelConditions") && curLevel < 8 && condition_check == 1)
            {
                curLevel = curLevel + 1;
                PlayerPrefs.SetInt("Level", curLevel);
                print("level updated to " + curLevel);
            }
            // level_completed stops OnCollisionEnter from starting a game over. isAnimStarted
            // hands the timing to Update, which picks the cutscene to hide and the screen to show
            // from levelConditions.
            level_completed = true;
            func_canvas_off();
            map.SetActive(false);
            isAnimStarted = true;
            anim.SetActive(true);
            m_camera.SetActive(false);
            collided = true;
        }
        else if (other.transform.name == "intermediate" && condition_check == 2 && !collided && !game_over)
        {
            print("level 2 collision occured");
            car.GetComponent<Rigidbody>().isKinematic = true;
            Vector3 newPos = new Vector3(78.6f,0f,303.1f);
            car.transform.position = newPos;
            car.transform.rotation = Quaternion.Euler(0f,90f,0f);

            GameObject.Find("intermediate").transform.localPosition = new Vector3(0, 0, 0);
            GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 0, 0);
            

            int curLevel = PlayerPrefs.GetInt("Level");
            if (curLevel == PlayerPrefs.GetInt("levelConditions") && curLevel < 8 && condition_check == 2)
            {
                curLevel = curLevel + 1;
                PlayerPrefs.SetInt("Level", curLevel);
                print("level updated to " + curLevel);
            }
            level_completed = true;
            func_canvas_off();
            map.SetActive(false);
            isAnimStarted = true;
            // anim2 rather than anim, matching the 4 s branch in Update that hides anim2 for
            // levelConditions 2, 4 and 7.
            anim2.SetActive(true);
            m_camera.SetActive(false);
            collided = true;
        }
        else if(other.transform.name == "intermediate" && condition_check == 3 && !collided && !game_over)
        {
            // Level 3 has three legs. With int_count 0 or 1, the trigger is moved to the next spot
            // and a checkpoint cutscene runs through isAnim2started, and Update increments
            // int_count when it ends. The third entry, with int_count 2, finishes the level.
            if (int_count == 2)//third time
            {
                car.GetComponent<Rigidbody>().isKinematic = true;
                AudioListener.pause = true;

                Vector3 newPos = new Vector3(78.6f, 0f, 303.1f);
                car.transform.position = newPos;
                car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

                GameObject.Find("intermediate").transform.localPosition = new Vector3(0, 0, 0);
                GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 0, 0);
                

                int curLevel = PlayerPrefs.GetInt("Level");
                if (curLevel == PlayerPrefs.GetInt("levelConditions") && curLevel < 8 && condition_check == 3)
                {
                    curLevel = curLevel + 1;
                    PlayerPrefs.SetInt("Level", curLevel);
                    print("level updated to " + curLevel);
                }
                level_completed = true;
                func_canvas_off();

                // Places the cutscene object at this level's finish spot before it is shown.
                car.GetComponent<CollisionScript>().anim.transform.position = new Vector3(320.86f, 0.27f, 66.89f);
                car.GetComponent<CollisionScript>().anim.transform.rotation = Quaternion.Euler(0f, -317f, 0f);

                map.SetActive(false);
                isAnimStarted = true;
                anim.SetActive(true);
                m_camera.SetActive(false);
                collided = true;

            }
            else if(int_count == 1)//second time
            {
                // Second leg: the trigger moves to its third position, and the cutscene object is
                // moved before it is activated.
                GameObject.Find("intermediate").transform.localPosition = new Vector3(323.43f, 2.05f, 89.87f);
                GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 180, 0);

                car.GetComponent<CollisionScript>().anim.transform.position = new Vector3(380.4f, 0.36f, 549.69f);
                car.GetComponent<CollisionScript>().anim.transform.rotation = Quaternion.Euler(0f, 159f, 0f);

                car.GetComponent<Rigidbody>().isKinematic = true;
                AudioListener.pause = true;
                map.SetActive(false);
                // isAnim2started is set instead of collided, so the trigger stays live for the
                // next leg. Update's t2 branch later gives control back through func_canvas_on,
                // and the car resumes from where it stopped.
                isAnim2started = true;
                anim.SetActive(true);
                five = true;
                m_camera.SetActive(false);

            }
            else if(int_count == 0)//first time
            {
                Debug.Log("level 3 first collision");
                // First leg: the trigger moves to its second position, and the cutscene plays
                // wherever anim currently is.
                GameObject.Find("intermediate").transform.localPosition = new Vector3(359.63f, 2.05f, 543.16f);
                GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0,90, 0);

                car.GetComponent<Rigidbody>().isKinematic = true;
                AudioListener.pause = true;
                map.SetActive(false);
                isAnim2started = true; 
                anim.SetActive(true);
                five = true;
                m_camera.SetActive(false);
            }
        }
        else if (other.transform.name == "intermediate" && condition_check == 4 && !collided && !game_over)
        {
            print("level 4 collision occured");
            car.GetComponent<Rigidbody>().isKinematic = true;
            Vector3 newPos = new Vector3(78.6f, 0f, 303.1f);
            car.transform.position = newPos;
            car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

            GameObject.Find("intermediate").transform.localPosition = new Vector3(0, 0, 0);
            GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 0, 0);
            

            int curLevel = PlayerPrefs.GetInt("Level");
            if (curLevel == PlayerPrefs.GetInt("levelConditions") && curLevel < 8 && condition_check == 4)
            {
                curLevel = curLevel + 1;
                PlayerPrefs.SetInt("Level", curLevel);
                print("level updated to " + curLevel);
            }
            level_completed = true;
            func_canvas_off();
            map.SetActive(false);
            isAnimStarted = true;
            anim2.SetActive(true);
            m_camera.SetActive(false);
            collided = true;
        }
        else if (other.transform.name == "intermediate" && condition_check == 6 && !collided && !game_over)
        {
            // Level 6 has four legs and uses separate ifs rather than else-if. int_count changes
            // only in Update, so each trigger entry runs at most one of these blocks.
            if (int_count == 3)//fourth time
            {
                car.GetComponent<Rigidbody>().isKinematic = true;
                AudioListener.pause = true;

                Vector3 newPos = new Vector3(78.6f, 0f, 303.1f);
                car.transform.position = newPos;
                car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

                GameObject.Find("intermediate").transform.localPosition = new Vector3(0, 0, 0);
                GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 0, 0);
                
                int curLevel = PlayerPrefs.GetInt("Level");
                if (curLevel == PlayerPrefs.GetInt("levelConditions") && curLevel < 8 && condition_check == 6)
                {
                    curLevel = curLevel + 1;
                    PlayerPrefs.SetInt("Level", curLevel);
                    print("level updated to " + curLevel);
                }
                level_completed = true;
                func_canvas_off();

                car.GetComponent<CollisionScript>().anim.transform.position = new Vector3(546.71f, 0.29f, 583.65f);
                car.GetComponent<CollisionScript>().anim.transform.rotation = Quaternion.Euler(0f, 101f, 0f);

                map.SetActive(false);
                isAnimStarted = true;
                anim.SetActive(true);
                m_camera.SetActive(false);
                collided = true;
            }
            // Third leg: the trigger moves to its final position.
            if (int_count == 2)
            {
                GameObject.Find("intermediate").transform.localPosition = new Vector3(549.3f, 2.05f, 575.93f);
                GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 90, 0);
                car.GetComponent<CollisionScript>().anim.transform.position = new Vector3(316.12f, 0.29f, 498.84f);
                car.GetComponent<CollisionScript>().anim.transform.rotation = Quaternion.Euler(0f, -311f, 0f);
                car.GetComponent<Rigidbody>().isKinematic = true;
                AudioListener.pause = true;
                map.SetActive(false);
                isAnim2started = true;
                anim.SetActive(true);
                five = true;
                m_camera.SetActive(false);
            }
            // Second leg.
            if (int_count == 1)
            {
                GameObject.Find("intermediate").transform.localPosition = new Vector3(323.15f, 2.05f, 493.58f);
                GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 0, 0);
                
                car.GetComponent<CollisionScript>().anim.transform.position = new Vector3(392.66f, 0.29f, 422.75f);
                car.GetComponent<CollisionScript>().anim.transform.rotation = Quaternion.Euler(0f, 132f, 0f);
                car.GetComponent<Rigidbody>().isKinematic = true;
                AudioListener.pause = true;
                map.SetActive(false);
                isAnim2started = true;
                anim.SetActive(true);
                five = true;
                m_camera.SetActive(false);
            }
            // First leg: the trigger moves to its second position.
            if (int_count == 0)
            {
                Debug.Log("level 5 first collision");
                GameObject.Find("intermediate").transform.localPosition = new Vector3(392.16f, 2.05f, 405.33f);
                GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0,0, 0);
                car.GetComponent<Rigidbody>().isKinematic = true;
                AudioListener.pause = true;
                map.SetActive(false);
                isAnim2started = true;
                anim.SetActive(true);
                five = true;
                m_camera.SetActive(false);
            }
        }
        else if (other.transform.name == "intermediate" && condition_check == 5 && !collided && !game_over)
        {
            print("level 6 collision occured");
            car.GetComponent<Rigidbody>().isKinematic = true;
            Vector3 newPos = new Vector3(78.6f, 0f, 303.1f);
            car.transform.position = newPos;
            car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

            GameObject.Find("intermediate").transform.localPosition = new Vector3(0, 0, 0);
            GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 0, 0);
            

            int curLevel = PlayerPrefs.GetInt("Level");
            if (curLevel == PlayerPrefs.GetInt("levelConditions") && curLevel < 8 && condition_check == 5)
            {
                curLevel = curLevel + 1;
                PlayerPrefs.SetInt("Level", curLevel);
                print("level updated to " + curLevel);
            }
            level_completed = true;
            func_canvas_off();
            map.SetActive(false);
            isAnimStarted = true;
            // p_anim is shown here, and Update's branch for levelConditions 5 hides it after 5 s.
            p_anim.SetActive(true);
            m_camera.SetActive(false);
            collided = true;
        }
        else if(other.transform.name == "intermediate" && condition_check == 7 && !collided && !game_over)
        {
            // Level 7's completion lives in the public method level7.
            level7();
        }
        else if (other.transform.name == "intermediate" && condition_check == 8 && !collided && !game_over)
        {
            print("level 8 collision occured");
            // Level 8 finishes only while int_count is 0, and no step on the level 8 path
            // increments it.
            if (int_count == 0)
            {
                car.GetComponent<Rigidbody>().isKinematic = true;
                AudioListener.pause = true;
                
                Vector3 newPos = new Vector3(78.6f, 0f, 303.1f);
                car.transform.position = newPos;
                car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

                GameObject.Find("intermediate").transform.localPosition = new Vector3(0, 0, 0);
                GameObject.Find("intermediate").transform.rotation = Quaternion.Euler(0, 0, 0);
                

                int curLevel = PlayerPrefs.GetInt("Level");
                if (curLevel == PlayerPrefs.GetInt("levelConditions") && curLevel < 8 && condition_check == 8)
                {
                    curLevel = curLevel + 1;
                    PlayerPrefs.SetInt("Level", curLevel);
                    print("level updated to " + curLevel);
                }
                level_completed = true;
                func_canvas_off();
                map.SetActive(false);
                isAnimStarted = true;
                anim.SetActive(true);
                m_camera.SetActive(false);
                collided = true;
            }
            
        }
    }

    /// <summary>
    /// Callback for the level-complete and game-complete screen tweens. It calls the ads manager,
    /// pauses audio and schedules TIME_STOP. Invoke counts scaled time, and timeScale is still 1
    /// here, so the call fires 0.8 s later.
    /// </summary>
    void stuck()
    {
        TsAdsManager.ShowChartboost();
        Invoke("TIME_STOP", 0.8f);
        print("IN Stuck");
        AudioListener.pause = true;
    }
    /// <summary>
    /// The game-over counterpart of stuck, reached from the game_over_screen_1 tween, with a
    /// different ad call.
    /// </summary>
    void stuck2()
    {
        TsAdsManager.ShowUnityAd();
        Invoke("TIME_STOP", 0.8f);
        AudioListener.pause = true;
    }
    /// <summary>
    /// With timeScale 0, deltaTime-driven timers and physics stop; only Start in a freshly loaded
    /// scene sets it back to 1.
    /// </summary>
    void TIME_STOP()
    {
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update ()
    {
		if(isAnimStarted)
        {
            // True only on the first frame, since t grows immediately afterwards; the buttons are
            // hidden once per sequence.
            if (t == 0)
            {
                func_canvas_off();
            }

            t += Time.deltaTime;

            // Each cutscene has its own duration: 4 s for levelConditions 2, 4 and 7 (anim2), 5 s
            // for 5 (p_anim), and 5 s for 1, 3, 6 and 8 (anim).
            if (PlayerPrefs.GetInt("levelConditions") == 2 ||
                PlayerPrefs.GetInt("levelConditions") == 4 ||
                PlayerPrefs.GetInt("levelConditions") == 7)
            {
                
                if(t > 4f)
                {
                    anim2.SetActive(false);
                    map.SetActive(true);
                    m_camera.SetActive(true);
                    AudioListener.pause = false;
                    t = 0;
                    isAnimStarted = false;
                    climbed = false;
                    
                    // Because of this second SetActive call, the map ends this branch inactive
                    // while the camera stays on behind the result screen.
                    map.SetActive(false);
                    
                    // The timer and pause button are moved to y 4 with zero duration. The result
                    // screen slides to y 0 over 0.5 s after a 0.5 s delay and then calls stuck on
                    // this object.
                    iTween.MoveTo(GameObject.Find("timer"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                    iTween.MoveTo(GameObject.Find("pause_button"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                    iTween.MoveTo(GameObject.Find("level_complete_screen"), iTween.Hash("y", 0f, "time", 0.5f, "delay", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "stuck", "oncompletetarget", gameObject));
                }
            }

            else if (PlayerPrefs.GetInt("levelConditions") == 5)
            {
                if (t > 5f)
                {
                    p_anim.SetActive(false);
                    map.SetActive(true);
                    m_camera.SetActive(true);
                    AudioListener.pause = false;
                    t = 0;
                    isAnimStarted = false;
                    climbed = false;
                    
                    map.SetActive(false);
                    

                    iTween.MoveTo(GameObject.Find("timer"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                    iTween.MoveTo(GameObject.Find("pause_button"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                    iTween.MoveTo(GameObject.Find("level_complete_screen"), iTween.Hash("y", 0f, "time", 0.5f, "delay", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "stuck", "oncompletetarget", gameObject));
                }
            }

            else if (PlayerPrefs.GetInt("levelConditions") == 1 ||
                     PlayerPrefs.GetInt("levelConditions") == 3 ||
                     PlayerPrefs.GetInt("levelConditions") == 6 ||
                     PlayerPrefs.GetInt("levelConditions") == 8)
            {
                if (t > 5f)
                {
                    anim.SetActive(false);
                    map.SetActive(true);
                    m_camera.SetActive(true);
                    AudioListener.pause = false;
                    t = 0;
                    isAnimStarted = false;
                    climbed = false;

                    int level = PlayerPrefs.GetInt("levelConditions");
                    // Level 8 is the last level, so it shows game_complete_screen instead of the
                    // level-complete screen.
                    if (level == 8)
                    {
                        map.SetActive(false);
                        
                        iTween.MoveTo(GameObject.Find("timer"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                        iTween.MoveTo(GameObject.Find("pause_button"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                        iTween.MoveTo(GameObject.Find("game_complete_screen"), iTween.Hash("y", 0f, "time", 0.5f, "delay", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "stuck", "oncompletetarget", gameObject));
                    }
                    else
                    {
                        map.SetActive(false);
                        
                        iTween.MoveTo(GameObject.Find("timer"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                        iTween.MoveTo(GameObject.Find("pause_button"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                        iTween.MoveTo(GameObject.Find("level_complete_screen"), iTween.Hash("y", 0f, "time", 0.5f, "delay", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "stuck", "oncompletetarget", gameObject));
                    }


                   
                    

                }
            }
        }
        // Checkpoint sequence. After 5 s it hides anim, restores map, camera and audio, advances
        // int_count to the next leg, and re-enables driving through func_canvas_on.
        if (isAnim2started)
        {
            if (t2 == 0)
            {
                func_canvas_off();
            }

            t2 += Time.deltaTime;

            if (t2 > 5f)
            {
                anim.SetActive(false);
                map.SetActive(true);
                m_camera.SetActive(true);
                AudioListener.pause = false;
                t2 = 0;
                isAnim2started = false;
                climbed = false;
                five = false;
                int_count++;
                func_canvas_on();
             
            }
        }

        // Prison sequence. On its first frame it hides Prison2 through Prison4, places Prison, and
        // tweens its local z to -160.62 over 3 s.
        if(isAnim3started)
        {
            if(t3 == 0)
            {
                func_canvas_off();
                Debug.Log("moving character");
                GameObject.Find("Prison3").SetActive(false);
                GameObject.Find("Prison4").SetActive(false);
                GameObject.Find("Prison2").SetActive(false);
                GameObject.Find("Prison").transform.localPosition = new Vector3(341.03f, -11.54f, -154.83f);
                GameObject.Find("Prison").transform.rotation = Quaternion.Euler(0f, -180f, 0f);
                iTween.MoveTo(GameObject.Find("Prison"), iTween.Hash("z", -160.62f, "time", 3f,"islocal",true, "delay", 0f, "easetype", iTween.EaseType.linear));
            }

            t3 += Time.deltaTime;

            // Prison is hidden at 2 s, before its 3 s tween ends. climbed keeps this to one frame,
            // because GameObject.Find would no longer find the inactive Prison on later frames.
            if(t3 > 2f && !climbed)
            {
                GameObject.Find("Prison").SetActive(false);
                climbed = true;
                Debug.Log("hide prisoner");
            }

            if(t3 > 4f)
            {
                anim.SetActive(false);
                m_camera.SetActive(true);
                t3 = 0;
                isAnim3started = false;
                climbed = false;
                int level = PlayerPrefs.GetInt("levelConditions");
                // Only levelConditions 6 brings in the level-complete screen from this sequence.
                if (level == 6)
                {
                    
                    iTween.MoveTo(GameObject.Find("level_complete_screen"), iTween.Hash("y", 0f, "time", 0.5f, "delay", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "stuck", "oncompletetarget", gameObject));
                }
            }
        }
    }

    void OnCollisionEnter(Collision c)
    {
        // Once the goal is reached or the game is already over, hitting obstacles or traffic no longer
        // starts game over. The goal branches in turn check game_over, so a crash cannot later be
        // followed by a completion.
        if(!level_completed && !game_over)
        {
            // Either obstacles tagged gameover or traffic cars end the run.
            if (c.gameObject.tag == "gameover" || c.gameObject.tag == "TrafficCar")
            {

                // SCORE GAME_OVER 
                Debug.Log("gameover");
                map.SetActive(false);
                iTween.MoveTo(GameObject.Find("timer"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                iTween.MoveTo(GameObject.Find("pause_button"), iTween.Hash("y", 4f, "time", 0f, "delay", 0f, "easetype", iTween.EaseType.linear));
                func_canvas_off();
                // The game over screen's tween calls stuck2 when it finishes, and stuck2 then
                // stops time.
                iTween.MoveTo(GameObject.Find("game_over_screen_1"), iTween.Hash("y", 0f, "time", 0.5f, "delay", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "stuck2", "oncompletetarget", gameObject));
                car.GetComponent<Rigidbody>().isKinematic = true;
                // Setting game_over keeps this block from running again and blocks every
                // intermediate branch in OnTriggerEnter.
                game_over = true;
            }
        }

        
    }

    /// <summary>
    /// Gives driving back after a checkpoint. The car keeps its x and z, has y snapped to
    /// 0.03695989 and rotation set to identity, and becomes non-kinematic so physics moves it
    /// again. The four button images return to full alpha.
    /// </summary>
    void func_canvas_on()
    {
        AudioListener.pause = false;
        Debug.Log("GETING POS___________");
        Vector3 carPos = car.transform.position;
        car.transform.position =new Vector3(carPos.x,0.03695989f,carPos.z);
        car.transform.rotation = Quaternion.Euler(Vector3.zero);
        car.GetComponent<Rigidbody>().isKinematic = false;
        Debug.Log("showing canvas");
        GameObject.Find("Gas").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        GameObject.Find("Brake").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        GameObject.Find("Right").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        GameObject.Find("Left").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

    }

    /// <summary>
    /// Hides the driving buttons by setting their image alpha to 0 and pauses all audio; the
    /// objects themselves stay active.
    /// </summary>
    void func_canvas_off()
    {
        AudioListener.pause = true;
        Debug.Log("hiding canvas");
        GameObject.Find("Gas").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GameObject.Find("Brake").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GameObject.Find("Right").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GameObject.Find("Left").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// The same completion steps as the shared path, except that the intermediate trigger is not
    /// reset and the unlock check compares Level with levelConditions alone.
    /// </summary>
    public void level7()
    {
        print("level 7 collision occured");
        car.GetComponent<Rigidbody>().isKinematic = true;
        Vector3 newPos = new Vector3(78.6f, 0f, 303.1f);
        car.transform.position = newPos;
        car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

        int curLevel = PlayerPrefs.GetInt("Level");
        if (curLevel == PlayerPrefs.GetInt("levelConditions") && curLevel < 8)
        {
            curLevel = curLevel + 1;
            PlayerPrefs.SetInt("Level", curLevel);
            print("level updated to " + curLevel);
        }
        level_completed = true;
        func_canvas_off();
        map.SetActive(false);
        isAnimStarted = true;
        anim2.SetActive(true);
        m_camera.SetActive(false);
        collided = true;
    }
}
