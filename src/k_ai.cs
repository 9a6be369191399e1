/*
 * Moves the object to (0, 10, 0) with iTween over four seconds, turning it toward that point
 * during the first two seconds; AnimationEnd prints when the move ends.
 */
using UnityEngine;
using System.Collections;

public class k_ai : MonoBehaviour {

	private Vector3 target_pos ;
	private int walking_rot;
	
	// Use this for initialization
	void Start () {
		Hashtable hash = new Hashtable();
		target_pos = new Vector3(0.0f, 10.0f, 0.0f); 
		hash.Add("position", target_pos);
		hash.Add("time", 4.0f);
		hash.Add("easetype", "easeInOutQuad");
		hash.Add("oncompletetarget", gameObject);
		
		// iTween calls this method by name on the oncompletetarget object, so the string must
		// match AnimationEnd.
		hash.Add("oncomplete", "AnimationEnd");
		iTween.MoveTo(gameObject, hash);
		walking_rot=1;
		// After two seconds walking_rot_f clears walking_rot, which stops the turning in
		// FixedUpdate.
		Invoke("walking_rot_f",2.0f);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void AnimationEnd(){
		print("end");
	}
	
	void FixedUpdate(){
		if (walking_rot==1){
		//テクスチャが後ろに行ったら向きを変えるが、
		//そのままだと１フレームで向き変わるのでSlerpで回転中を作ってる
		Vector3 look_angles= Quaternion.LookRotation(target_pos - transform.position).eulerAngles;
		transform.rotation = Quaternion.Slerp(
		transform.rotation,
		Quaternion.Euler(look_angles),
		Time.deltaTime * 2
		);
		}


	

	}
	
	void walking_rot_f(){
	walking_rot=0;
	}
	
}
