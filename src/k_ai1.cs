/*
 * Drives one creature with a Rigidbody. After suisou_ire drops it in, a timed chain of Invoke
 * calls starts it wandering, and move_modo then picks a new target whenever k_move returns to 0.
 * FixedUpdate applies whichever motion flags are set: wandering thrust, tach touch steering,
 * turning toward target_pos, or the shibou drift. For a Player-tagged object, food counted in
 * haichi.bust_on_h switches it to chasing the nearest esa object. Eating one shifts the colour
 * values on score, refills manpuku_dosu and saves both to PlayerPrefs. The states are linked only
 * through shared fields and named Invoke timers, so a renamed method is no longer reached by its
 * timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class k_ai1 : MonoBehaviour {
	private Rigidbody rb;

	public Vector3 point;
	public Vector3 velocity;
	/// <summary>
	/// At 0, move_modo calls start_move. start_move sets it to 3 and k_move_f resets it to 0 after
	/// ran_time. shibou_mm sets it to 1 to block new moves.
	/// </summary>
	private int k_move;
	//移動
	public bool f_move_on;
	/// <summary>
	/// Only ever set to true, so f_move_on schedules f_move_off_f just the first time it is seen.
	/// </summary>
	private bool f_move_off;
	/// <summary>
	/// Keeps the move_modo loop alive; clearing it in tach or shibou_mm ends that coroutine.
	/// </summary>
	private bool master_move;
	private float ran_torqx;
	private float ran_torqy;
	private float ran_torqz;
	private float ran_time;
	private bool col_t;
	private bool tach_modo;
	private float dis_k;
	//
	public GameObject start_eff;
	public GameObject push_eff;
	public GameObject hart_eff;
	
	public GameObject scoreTextTemplate;
	private Vector3 score_scal;
	
	private int score_color;
	
	public GameObject eff_pos;
	
	/// <summary>
	/// Shared game state found by the object name score; colour channels, manpuku_dosu, score_point
	/// and the tutorial step are read and written through it.
	/// </summary>
	private score score;
	
	private string sc;
	
	private float y_kaiten;
	public int uemuki;
	public float speed; 
	private Vector3 ue_houkou;
	
	private Vector3 hanten_zahyou;
	/// <summary>
	/// At 1, FixedUpdate turns the body toward target_pos each physics step at rate r_ran_pw; tach
	/// and shibou_mm set it to 0.
	/// </summary>
	public int rot_start;
	private Vector3   kaiten_zahyou;
	
	/// <summary>
	/// The r_ values feed turning and the t_ values feed forward speed; start_move draws each from
	/// its _s to _e range.
	/// </summary>
	private float r_pw;
	private float r_ran_pw;
	private float r_ran_pw_s;
	private float r_ran_pw_e;
	private float t_pw;
	private float t_ran_pw;
	private float t_ran_pw_s;
	private float t_ran_pw_e;
	/// <summary>
	/// These are the Lerp and Slerp rates used while tach_modo is on. Start sets 1 and 5 for names
	/// beginning k_2 or k_6, else 0.3 and 3. start_move resets them to 0.3 and 3, so the larger
	/// values last only until the first move.
	/// </summary>
	private float tuch_t;
	private float tuch_r;
	private Vector3 target_pos ;
	private float ran_target_pos_x ;
	private float ran_target_pos_y ;
	private float ran_target_pos_z ;
	
	
	private Animator anim; 
	
	/// <summary>
	/// 0 is normal and 2 runs the drift and tumble in FixedUpdate; Update sets 3 for the food
	/// chase, and eating resets it to 0.
	/// </summary>
	public int shibou ;
	public int shibou_m ;
	/// <summary>
	/// Drift direction while shibou is 2: 1 rises and 2 sinks, toggled every four seconds by
	/// shibou_jg.
	/// </summary>
	private int shibou_tra ;
	private bool suiryu ;
	private Vector3 shibou_rot ;
	private Vector3 shibou_pos ;
	haichi haichi;
	
	private int tomo_shibou;
	
	private GameObject emono;
	private bool tabeta;
	
	/// <summary>
	/// Chase-mode cycle state stepped by start_move, k_move_m and k_move_m_f.
	/// </summary>
	private int movemode;
	/// <summary>
	/// While true, FixedUpdate drives forward thrust through move_state.
	/// </summary>
	private bool moveon;
	public GameObject tama;
	
	public bool bust_on ;
	//k_kurage
	public GameObject mat1;
	public GameObject mat1p;
	public GameObject mat3;
	public GameObject mat3p;
	private float rfl;
	private float gfl;
	private float bfl;
	
	private float rf2;
	private float gf2;
	private float bf2;
	
	
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();

		anim = transform.GetComponent<Animator>();
		
		
		score=GameObject.Find("score").GetComponent<score>();
		haichi =GameObject.Find("Main Camera").GetComponent<haichi>();	
		//body
		if(transform.tag=="Player"){
		
		// The colour values on score are ints scaled by 0.01, so 40 becomes 0.4 on a 0 to 1
		// channel.
		rfl=score.rf*0.01f;
		gfl=score.gf*0.01f;
		bfl=score.bf*0.01f;
		
		rf2=score.rf2*0.01f;
		gf2=score.gf2*0.01f;
		bf2=score.bf2*0.01f;
		body_g();
		}
		
		// IndexOf(...) == 0 means the name starts with that text.
		if(transform.name.IndexOf("k_2")==0||transform.name.IndexOf("k_6")==0){
		r_ran_pw_s=0.3f;
		r_ran_pw_e=1.0f;
		t_ran_pw_s=0.2f;
		t_ran_pw_e=0.8f;
		tuch_t=1;
		tuch_r=5;
		}else{
		r_ran_pw_s=0.3f;
		r_ran_pw_e=1.0f;
		t_ran_pw_s=0.2f;
		t_ran_pw_e=0.8f;
		tuch_t=0.3f;
		tuch_r=3;
		}
		
		if(transform.tag=="Player"){
		// The SphereCollider stops being a trigger half a second after start.
		Invoke("tru_col",0.5f);	
		}
		
	}
	
	//体の変更
	public void body_reset(){
	print("reset");
		if(score.c_syurui==0){
		score.rf=40;
		score.gf=40;
		score.bf=40;
		PlayerPrefs.SetInt("rf",score.rf);
		PlayerPrefs.SetInt("gf",score.gf);
		PlayerPrefs.SetInt("bf",score.bf);
		}else{
		score.rf2=70;
		score.gf2=70;
		score.bf2=70;
		PlayerPrefs.SetInt("rf2",score.rf2);
		PlayerPrefs.SetInt("gf2",score.gf2);
		PlayerPrefs.SetInt("bf2",score.bf2);
		}
	body_g();
	}
	/// <summary>
	/// c_syurui chooses which pair of renderers is shown. The purple pair's tint is halved, so 70
	/// gives 0.7 for the body and 0.35 for the tint.
	/// </summary>
	public void body_g(){
		if(score.c_syurui==0){
		mat1.SetActive(true);
		mat3.SetActive(true);
		mat1p.SetActive(false);
		mat3p.SetActive(false);
		//
			rfl=score.rf*0.01f;
			gfl=score.gf*0.01f;
			bfl=score.bf*0.01f;

			mat1.GetComponent<Renderer>().material.color = new Color(rfl,gfl,bfl,1);
			mat3.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color(rfl,gfl,bfl,1));
		}else{
		mat1.SetActive(false);
		mat3.SetActive(false);
		mat1p.SetActive(true);
		mat3p.SetActive(true);
		rf2=score.rf2*0.01f;
		gf2=score.gf2*0.01f;
		bf2=score.bf2*0.01f;
			
			
			


			mat1p.GetComponent<Renderer>().material.color = new Color(rf2,gf2,bf2,1);
			mat3p.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color(rf2*0.5f,gf2*0.5f,bf2*0.5f,1));
		}


	}
	//taberu
	private void tomo_shibou_f(){
				// Raises mot3 for 0.1 seconds and enters the shibou state.
				anim.SetBool("mot3",true);
				Invoke("mot3_f",0.1f);
				shibou_mm();
			
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
	// Keeps tama scaled to score.tama_scl every frame.
	if(tama!=null){//tama
			tama.transform.localScale=new Vector3(score.tama_scl,score.tama_scl,score.tama_scl);
			
			
		}
		
		if(shibou==0){
			// A Player whose manpuku_dosu is between 2 and 10 enters the shibou state. Setting
			// shibou at once keeps this branch from firing again next frame.
			if(score.manpuku_dosu>1 && score.manpuku_dosu<=10){
			if(transform.tag=="Player"){
				shibou =1;
				anim.SetBool("mot3",true);
				Invoke("mot3_f",0.1f);
				shibou_mm();
			}
			}
		}
		// One pending food item per call switches the player to chase mode; the bust_on guard
		// stops it re-entering every frame.
		if(haichi.bust_on_h>0){
		
			if(!bust_on&&transform.tag=="Player"){
				bust_on=true;
			
			// shibou 3 keeps both the hunger check above and the drift in FixedUpdate from running
			// during the chase. f_move_off_f restarts move_modo so that start_move runs in chase
			// mode.
			shibou=3;
			f_move_off_f();
			
			}
		
		}
	}

	//tabeta
	private IEnumerator shibou_fc() {
		// Picks a new tumble angle, then repeats every two seconds while shibou stays 2.
		shibou_ran_kaiten();
		yield return new WaitForSeconds(2.0f);
		if(shibou==2){
		StartCoroutine("shibou_fc");
		}

		yield return 0;
	}
	private IEnumerator shibou_jg() {
		// Flips the drift direction every four seconds; the first run goes from 0 to rising.
		if(shibou_tra==0){
		shibou_tra=1;
		}else if(shibou_tra==1){
		shibou_tra=2;
		}else if(shibou_tra==2){
		shibou_tra=1;
		}
		yield return new WaitForSeconds(4.0f);
		if(shibou==2){
		StartCoroutine("shibou_jg");
		}

		yield return 0;
	}

	/// <summary>
	/// Stops every movement source (the move_modo loop, pending move timers, touch steering, thrust
	/// and turning) and sets k_move to 1 so no new move starts. It then makes the collider solid
	/// and starts both repeating coroutines. shibou is set to 2 last, but each coroutine checks it
	/// only after its first wait.
	/// </summary>
	void shibou_mm(){
		master_move=false;
		CancelInvoke("f_move_off_f");
		CancelInvoke("tach_modo_end");
		CancelInvoke("k_move_f");
		CancelInvoke("k_move_f2");
		
		tach_modo=false;
		moveon=false;

		k_move=1;
		rot_start=0;
		tru_col();
		StartCoroutine("shibou_fc");
		StartCoroutine("shibou_jg");
		shibou = 2;
	}
	void shibou_ran_kaiten(){
		
		// Int Random.Range excludes the upper bound, so x is 175 to 184, y 75 to 104 and z -5 to 4
		// degrees.
		shibou_rot.x=Random.Range(175,185);
		shibou_rot.y=Random.Range(75,105);
		shibou_rot.z=Random.Range(-5,5);
	}
	

	//move
	
	private IEnumerator move_modo(float time) {
		// Polls once per frame. Because start_move sets k_move to 3, it fires once per ran_time,
		// until k_move_f sets 0 again.
		yield return new WaitForSeconds(time);
		while(master_move){
			if(k_move==0){
			start_move();
			}
			yield return 0;
		}

	}
	
	//近くのエサを探す
	GameObject serchTag( GameObject nowObj, string tagName ){

    float tmpDis = 0;//距離用一時変数
    float nearDis = 0;//最近の距離用
    GameObject targetObj = null;//ターゲットのオブジェクト
     
    //"TagName"タグの付いたオブジェクトを配列で取得
    GameObject[] targetObjs = GameObject.FindGameObjectsWithTag(tagName);

 
    foreach(GameObject obj in targetObjs)
    {
        //オブジェクトとターゲットの距離を取得
        tmpDis = Vector3.Distance(obj.transform.position, nowObj.transform.position);

        //クエリのオブジェクトが今までより近かったら、
        //一時変数とオブジェクトを入れ替える
		//100m以内			
        if (nearDis == 0 || nearDis > tmpDis) {
			if(tmpDis < 100.0f) {
				nearDis = tmpDis;
				targetObj = obj;
			}else{
				targetObj = null;
			}
		}
    }

    return targetObj;
	}
	
	private void start_move(){
		k_move=3;

		if(bust_on&&transform.tag=="Player"){
		// The chase target is the nearest esa object; with none in range, a point near x 0, y 3 to
		// 4 is used instead.
		emono= serchTag(this.gameObject, "esa");
				if(emono!=null){
				ran_target_pos_x = emono.transform.position.x;
				ran_target_pos_y = emono.transform.position.y;
				ran_target_pos_z = emono.transform.position.z;
				}else{
				ran_target_pos_x = Random.Range(0.5f,-0.5f);
				ran_target_pos_y = Random.Range(4.0f,3.0f);
				ran_target_pos_z = Random.Range(-8.9f,-10.3f);
				}
		}else{
			// Wandering picks any point with x between -12.3 and 12.3, y between -2.3 and 6, and z
			// between -10.3 and -8.9.
			ran_target_pos_x = Random.Range(12.3f,-12.3f);
			ran_target_pos_y = Random.Range(6f,-2.3f);
			ran_target_pos_z = Random.Range(-8.9f,-10.3f);
	
		}
		

		if(bust_on&&transform.tag=="Player"){
		// Chase moves are short and fast: a new target every 0.5 to 1 seconds, turn rate 6 to 7
		// and speed 8 to 10.
		ran_time = Random.Range(1.0f,0.5f);
		r_ran_pw_s=6.0f;
		r_ran_pw_e=7.0f;
		t_ran_pw_s=8f;
		t_ran_pw_e=10;
		tuch_t=0.3f;
		tuch_r=3;
		CancelInvoke("k_move_f");
		Invoke("k_move_f",ran_time);
		// At movemode 0, mot2 is raised and k_move_m starts thrust after 2 seconds by setting 2.
		// At 2, the next move raises mot1, and k_move_m_f stops thrust and returns to 0 after 0.1
		// seconds. Moves that find 1 or 3 change nothing here.
		if(movemode==0){
			movemode=1;
			anim.SetBool("mot2",true);
			Invoke("mot2_f",0.1f);
			CancelInvoke("k_move_m");
			Invoke("k_move_m",2f);
			
		}else if(movemode==2){
			anim.SetBool("mot1",true);
			Invoke("mot1_f",0.1f);
			movemode=3;
			Invoke("k_move_m_f",0.1f);
			
		}
		
		}else{
		// Wandering cancels any pending chase thrust timer, waits exactly 5 seconds per target and
		// thrusts at 0.2 to 0.8.
		CancelInvoke("k_move_m");
		anim.SetBool("mot1",true);
		Invoke("mot1_f",0.1f);
		ran_time = Random.Range(5.0f,5.0f);
		r_ran_pw_s=0.3f;
		r_ran_pw_e=1.0f;
		t_ran_pw_s=0.2f;
		t_ran_pw_e=0.8f;
		tuch_t=0.3f;
		tuch_r=3;
		CancelInvoke("k_move_f");
		Invoke("k_move_f",ran_time);
		moveon=true;
		
		}
		target_pos = new Vector3(ran_target_pos_x,ran_target_pos_y,ran_target_pos_z); 
		
		// Float Random.Range includes both ends, so a wandering r_ran_pw lies anywhere from 0.3 to
		// 1.0.
		r_ran_pw = Random.Range(r_ran_pw_s,r_ran_pw_e);
		r_pw=r_ran_pw;
		t_ran_pw = Random.Range(t_ran_pw_s,t_ran_pw_e);
		t_pw=t_ran_pw;
		
		rot_start=1;
	}
	void uemuki_on(){
		
	}
	void k_move_m(){
	movemode=2;
	moveon=true;
	}
	void k_move_m_f(){
	movemode=0;
	moveon=false;
	}
	void k_move_f(){
		k_move=0;
	}
	/// <summary>
	/// Holds k_move at 1 for one second, so move_modo skips start_move, then clears it.
	/// </summary>
	void k_move_f2(){
		k_move=1;
		Invoke("k_move_f",1.0f);
	}
	
	void FixedUpdate(){
		// The shibou drift tumbles toward shibou_rot at 0.7 times deltaTime per step and sets the
		// vertical drift speed.
		if(shibou==2 && !suiryu){
		//テクスチャが後ろに行ったら向きを変えるが、
		//そのままだと１フレームで向き変わるのでSlerpで回転中を作ってる
		
		transform.rotation = Quaternion.Slerp(
      	transform.rotation,
      	Quaternion.Euler(shibou_rot),
      	Time.deltaTime * 0.7f
    	);
		
		
		shibou_up();
		}

		
		if(moveon){
		move_state();
		}
		
		// f_move_on thrusts from the first physics step. The first time only, it schedules
		// f_move_off_f half a second later to hand control to move_modo.
		if(f_move_on){
		if(f_move_off==false){
		f_move_off=true;
		Invoke("f_move_off_f",0.5f);
		}
		move_state();
		}
		
		// Touch steering turns toward the touched point at tuch_r and moves a fraction deltaTime
		// times tuch_t of the remaining distance each step. For example, with a 0.02 s step and
		// tuch_t 0.3, that is 0.6 percent.
		if(tach_modo){
		//テクスチャが後ろに行ったら向きを変えるが、
		//そのままだと１フレームで向き変わるのでSlerpで回転中を作ってる
		
		
		
		Vector3 look_angles= Quaternion.LookRotation(target_pos - transform.position).eulerAngles;
		transform.rotation = Quaternion.Slerp(
      	transform.rotation,
      	Quaternion.Euler(look_angles),
      	Time.deltaTime * tuch_r
    	);
		
		//体と物体との距離
			dis_k = Vector3.Distance(transform.position, target_pos);
			transform.position = Vector3.Lerp(transform.position, target_pos, Time.deltaTime * tuch_t);

		
		}

		// tach and shibou_mm set rot_start to 0, leaving steering to tach_modo or the drift.
		if(rot_start==1){
		//テクスチャが後ろに行ったら向きを変えるが、
		//そのままだと１フレームで向き変わるのでSlerpで回転中を作ってる
		Vector3 look_angles= Quaternion.LookRotation(target_pos - transform.position).eulerAngles;
		transform.rotation = Quaternion.Slerp(
      	transform.rotation,
      	Quaternion.Euler(look_angles),
      	Time.deltaTime * r_ran_pw
    	);
		}


	

	}
	
	
	/// <summary>
	/// Ends touch steering after its 3 seconds and resumes wandering 1 second later through
	/// f_move_off_f.
	/// </summary>
	void tach_modo_end(){
		tach_modo=false;
		anim.SetBool("mot1",true);
		Invoke("mot1_f",0.1f);
		
		Invoke("f_move_off_f",1f);
	}
	
	/// <summary>
	/// Hands control to the move_modo loop: clears f_move_on, allows a move at once and restarts
	/// the coroutine with no delay.
	/// </summary>
	void f_move_off_f(){
	k_move=0;
	f_move_on=false;
	master_move=true;
	StartCoroutine("move_modo",0f);
	
	
	}

	/// <summary>
	/// Overwrites the rigidbody velocity each step with forward times t_pw, so the body moves where
	/// it faces; point and velocity are stored in the public fields.
	/// </summary>
	void move_state(){
		point = transform.InverseTransformPoint(new Vector3(0f, -0.01f, 0f));
		velocity = rb.GetPointVelocity(point);
		rb.velocity = transform.forward*t_pw;
	}
	/// <summary>
	/// Sets a slow vertical velocity of 0.1 units per second, upward for shibou_tra 1 and downward
	/// for 2; at 0 the velocity is left alone.
	/// </summary>
	void shibou_up(){
			point = transform.InverseTransformPoint(new Vector3(0f, -0.01f, 0f));
			velocity = rb.GetPointVelocity(point);
			if(shibou_tra==1){
				rb.velocity = new Vector3(0,0.1f,0);
			}else if(shibou_tra==2){
				rb.velocity = new Vector3(0,-0.1f,0);
			};
	
	}
	void OnCollisionEnter(Collision col){
	print("bust_on+"+bust_on);
	print("transform.tag+"+transform.tag);
	print("name+"+col.transform.name);
	// Only a chasing Player reacts to esa; every collision is still logged.
	if(col.transform.tag=="esa"&&bust_on&&transform.tag=="Player"){
			// mot1_t clears k_move after a second so that the next move gets picked.
			CancelInvoke("mot1_t");
			Invoke("mot1_t",1f);
			
			// One pending food is consumed and haichi.esaon is called.
			haichi.bust_on_h=haichi.bust_on_h-1;
			bust_on=false;
			
			haichi.esaon();
	//body
	if(score.c_syurui==0){
		// The food name's prefix shifts channels by 5. Red raises rf and lowers gf and bf; blue
		// and green raise their own channel and lower the others; yellow raises rf and gf; white
		// lowers all three. A channel rises only while below maxf and falls only while above minf.
		// For example, rf, gf and bf at 40 with red food give 45, 35 and 35 when minf is under 40.
		if(col.transform.name.IndexOf("red")==0){
			if(score.rf>=score.minf && score.rf<score.maxf){
			score.rf=score.rf+5;
			}
			if(score.gf>score.minf && score.gf<=score.maxf){
			score.gf=score.gf-5;
			}
			if(score.bf>score.minf && score.bf<=score.maxf){
			score.bf=score.bf-5;
			}
			
		}else if(col.transform.name.IndexOf("blue")==0){
			if(score.rf>score.minf && score.rf<=score.maxf){
			score.rf=score.rf-5;
			}
			if(score.gf>score.minf && score.gf<=score.maxf){
			score.gf=score.gf-5;
			}
			if(score.bf>=score.minf && score.bf<score.maxf){
			score.bf=score.bf+5;
			}
		}else if(col.transform.name.IndexOf("green")==0){
			print("score.rf+"+score.rf);
			if(score.rf>score.minf && score.rf<=score.maxf){
			score.rf=score.rf-5;
			print("green+"+score.rf);
			}
			if(score.gf>=score.minf && score.gf<score.maxf){
			score.gf=score.gf+5;
			}
			if(score.bf>score.minf && score.bf<=score.maxf){
			score.bf=score.bf-5;
			}
		}else if(col.transform.name.IndexOf("yellow")==0){
			if(score.rf>=score.minf && score.rf<score.maxf){
			score.rf=score.rf+5;
			}
			if(score.gf>=score.minf && score.gf<score.maxf){
			score.gf=score.gf+5;
			}
			if(score.bf>score.minf && score.bf<=score.maxf){
			score.bf=score.bf-5;
			}
		}else if(col.transform.name.IndexOf("white")==0){
			if(score.rf>score.minf && score.rf<=score.maxf){
			score.rf=score.rf-5;
			}
			if(score.gf>score.minf && score.gf<=score.maxf){
			score.gf=score.gf-5;
			}
			if(score.bf>score.minf && score.bf<=score.maxf){
			score.bf=score.bf-5;
			}
		}
			// The new values are repainted and saved under rf, gf and bf.
			rfl=score.rf*0.01f;
			gfl=score.gf*0.01f;
			bfl=score.bf*0.01f;

			mat1.GetComponent<Renderer>().material.color = new Color(rfl,gfl,bfl,1);
			mat3.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color(rfl,gfl,bfl,1));
			
			PlayerPrefs.SetInt("rf",score.rf);
			PlayerPrefs.SetInt("gf",score.gf);
			PlayerPrefs.SetInt("bf",score.bf);
		}else{//パープル

		// The purple body follows the same rules with a step of 2 and the minf2 and maxf2 bounds.
		if(col.transform.name.IndexOf("red")==0){
			if(score.rf2>=score.minf2 && score.rf2<score.maxf2){
			score.rf2=score.rf2+2;
			}
			if(score.gf2>score.minf2 && score.gf2<=score.maxf2){
			score.gf2=score.gf2-2;
			}
			if(score.bf2>score.minf2 && score.bf2<=score.maxf2){
			score.bf2=score.bf2-2;
			}
			
		}else if(col.transform.name.IndexOf("blue")==0){
			if(score.rf2>score.minf2 && score.rf2<=score.maxf2){
			score.rf2=score.rf2-2;
			}
			if(score.gf2>score.minf2 && score.gf2<=score.maxf2){
			score.gf2=score.gf2-2;
			}
			if(score.bf2>=score.minf2 && score.bf2<score.maxf2){
			score.bf2=score.bf2+2;
			}
		}else if(col.transform.name.IndexOf("green")==0){
			if(score.rf2>score.minf2 && score.rf2<=score.maxf2){
			score.rf2=score.rf2-2;
			}
			if(score.gf2>=score.minf2 && score.gf2<score.maxf2){
			score.gf2=score.gf2+2;
			}
			if(score.bf2>score.minf2 && score.bf2<=score.maxf2){
			score.bf2=score.bf2-2;
			}
		}else if(col.transform.name.IndexOf("yellow")==0){
			if(score.rf2>=score.minf2 && score.rf2<score.maxf2){
			score.rf2=score.rf2+2;
			}
			if(score.gf2>=score.minf2 && score.gf2<score.maxf2){
			score.gf2=score.gf2+2;
			}
			if(score.bf2>score.minf2 && score.bf2<=score.maxf2){
			score.bf2=score.bf2-2;
			}
		}else if(col.transform.name.IndexOf("white")==0){
			if(score.rf2>score.minf2 && score.rf2<=score.maxf2){
			score.rf2=score.rf2-2;
			}
			if(score.gf2>score.minf2 && score.gf2<=score.maxf2){
			score.gf2=score.gf2-2;
			}
			if(score.bf2>score.minf2 && score.bf2<=score.maxf2){
			score.bf2=score.bf2-2;
			}
		}
			rf2=score.rf2*0.01f;
			gf2=score.gf2*0.01f;
			bf2=score.bf2*0.01f;
			
			


			mat1p.GetComponent<Renderer>().material.color = new Color(rf2,gf2,bf2,1);
			mat3p.GetComponent<Renderer>().material.SetColor ("_TintColor", new Color(rf2*0.5f,gf2*0.5f,bf2*0.5f,1));
			
			PlayerPrefs.SetInt("rf2",score.rf2);
			PlayerPrefs.SetInt("gf2",score.gf2);
			PlayerPrefs.SetInt("bf2",score.bf2);
		}
		
	
		//manpuku_dosu
		if(score.manpuku_dosu!=100){
		// Fullness rises by 25 and is capped at 100: 60 becomes 85 and 80 becomes 100, while 100
		// is left as is and not saved.
		if(score.manpuku_dosu>=75){
		score.manpuku_dosu=100;
		}else{
		score.manpuku_dosu=score.manpuku_dosu+25;
		}
		PlayerPrefs.SetInt("manpuku_dosu",score.manpuku_dosu);
		}
		
			// Eating clears the chase shibou 3, scores 10 and aims at a point within 3 units of
			// the current position on each axis.
			shibou = 0;
			score_txet(10);
			ran_target_pos_x =transform.position.x+Random.Range(3.0f,-3.0f);
			ran_target_pos_y =transform.position.y+Random.Range(3.0f,-3.0f);
			ran_target_pos_z =transform.position.z+Random.Range(3.0f,-3.0f);
			target_pos = new Vector3(ran_target_pos_x,ran_target_pos_y,ran_target_pos_z); 
			
			
			Destroy(col.transform.gameObject);
			// Eating during tutorial step 5 advances it to 6 and notifies haichi.
			if(score.tutorial==5){
			score.tutorial=6;
			haichi.tuto10m();
			}
			}
		}
	
	void OnTriggerEnter(Collider col){
	
	}

	void suiryu_off(){
	suiryu=false;
	
	}
	/// <summary>
	/// Runs the entry sequence: drop with a -6 velocity change and random spin, slow with drag 2 at
	/// 0.7 s, push up by 3 at 1.5 s, and make the collider solid at 2 s. At 3.7 s the body starts
	/// moving, except that a Player at manpuku_dosu 0 sets tomo_shibou instead.
	/// </summary>
	public void suisou_ire(){
	
		rb = GetComponent<Rigidbody>();
		rb.AddForce(0f, -6, 0f,ForceMode.VelocityChange);
		ran_torqx=Random.Range(0f,5f);
		ran_torqy=Random.Range(0f,5f);
		ran_torqz=Random.Range(0f,5f);
		rb.AddTorque(ran_torqx,ran_torqy,ran_torqz);
		Invoke("suisou_ire2",0.7f);
		//
		GameObject eff = Instantiate(start_eff);
		eff.transform.position = transform.position;
		eff.transform.parent = transform;
		Invoke("tru_col",2.0f);
	}
	
	void tru_col(){
	gameObject.GetComponent<SphereCollider>().isTrigger = false;
	}
	
	void suisou_ire2(){
		CancelInvoke("tomo_shibou_f");
		rb.drag = 2.0f;
		Invoke("suisou_ire3",3f);
		Invoke("uki",0.8f);
	}
	void uki(){
		rb.drag = 0.3f;
		rb.AddForce(0f,3, 0f,ForceMode.VelocityChange);
	}
	void suisou_ire3(){
		rb.drag = 0.3f;
		if(transform.tag=="Player"){
			if(score.manpuku_dosu==0){
			tomo_shibou=1;
			}else{
			f_move_on=true;
			}
		}else{
			f_move_on=true;
		}
	}
	/// <summary>
	/// Touch response, ignored in any shibou state or while chasing. It shows a heart and score
	/// text, steers toward pos for 3 seconds, and stops both move_modo and its pending restart.
	/// </summary>
	public void tach(Vector3 pos){
		if(shibou==0&&!bust_on){
			tru_col();
			GameObject eff = Instantiate(hart_eff);
			eff.transform.position = eff_pos.transform.position;
			score_txet(score.s_tuch);
			target_pos = pos;
			tach_modo=true;
			// Cancelling first lets repeated touches extend the 3 second window.
			CancelInvoke("tach_modo_end");
			Invoke("tach_modo_end",3f);
			rot_start=0;
			anim.SetBool("mot2",true);
			Invoke("mot2_f",0.1f);
			
			master_move=false;
			CancelInvoke("f_move_off_f");
		}
		
	}
	
	/// <summary>
	/// These methods clear the anim flags 0.1 s after they are set true, so each flag acts as a
	/// short trigger.
	/// </summary>
	private void mot2_f(){
	anim.SetBool("mot2",false);
	}
	private void mot1_t(){
	k_move=0;
	anim.SetBool("mot1",true);
	Invoke("mot1_f",0.1f);
	}
	private void mot1_f(){
	anim.SetBool("mot1",false);
	}
	private void mot3_f(){
	anim.SetBool("mot3",false);
	}
	
	//*******************・・・・スコア表示*****************//
	public void score_txet(int tensu){
		score_scal=new Vector3(0.4f,0.3f,0.4f);
		score_color=1;
		sc=tensu.ToString();
	// The score grows by tensu, the amount that the "+" text shows.
	score.score_point = score.score_point+ tensu;
				PlayerPrefs.SetInt("score_point",score.score_point);
		i_score(tensu,sc,score_scal,score_color);
	
	}
	
	/// <summary>
	/// Clones the text template at eff_pos, showing "+" followed by plus_pst and scaled by scal_i.
	/// </summary>
	public void i_score(int plus_p , string plus_pst , Vector3 scal_i , int col ){
	
	score_scal = new Vector3(0.4f,0.3f,0.4f);
			score_color = 1;
			
		GameObject clone = Instantiate(scoreTextTemplate);
        TextMesh cloneText = clone.transform.GetComponent<TextMesh>();

        cloneText.text = "+"+plus_pst;
			clone.transform.position = eff_pos.transform.position;
			clone.transform.localScale = scal_i;
	}
	
	private IEnumerator score_p(float time) {
			yield return new WaitForSeconds(time);
        }
}
