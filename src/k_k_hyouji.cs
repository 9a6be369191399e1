/*
 * Fills two labels from the score object at start. On the object named kurage_dashi2, it also
 * shows one object from each of eight GameObject pairs according to the matching score counters,
 * with keisan choosing which one from the counter's value.
 */
using UnityEngine;

public class k_k_hyouji : MonoBehaviour {
	private score score;
	
	public GameObject k_1;
	public GameObject k_1_2;
	public GameObject k_2;
	public GameObject k_2_2;
	public GameObject k_3;
	public GameObject k_3_2;
	public GameObject k_4;
	public GameObject k_4_2;
	public GameObject k_5;
	public GameObject k_5_2;
	public GameObject k_6;
	public GameObject k_6_2;
	public GameObject k_7;
	public GameObject k_7_2;
	public GameObject k_8;
	public GameObject k_8_2;
	public UILabel suisou_l;
	public UILabel suisou_max;
	// Use this for initialization
	void Start () {
	score=GameObject.Find("score").GetComponent<score>();
	use_h();
		suisou_max.text = score.suisou_max.ToString();
		suisou_l.text = score.suisou_s.ToString();
	}
	
	public void use_h(){
	if(transform.name=="kurage_dashi"){
	g_use();
	}else if(transform.name=="kurage_dashi2"){
	g_use2();
	}
	}
	public void g_use(){

	}
	
	public void g_use2(){
			// Looks score up again, so g_use2 also works when called before Start has set it.
			score=GameObject.Find("score").GetComponent<score>();
			keisan(score.kurage1_1_pn,k_1,k_1_2);
			keisan(score.kurage2_1_pn,k_2,k_2_2);
			keisan(score.kurage3_1_pn,k_3,k_3_2);
			keisan(score.kurage4_1_pn,k_4,k_4_2);
			keisan(score.kurage5_1_pn,k_5,k_5_2);
			keisan(score.kurage6_1_pn,k_6,k_6_2);
			keisan(score.kurage7_1_pn,k_7,k_7_2);
			keisan(score.kurage8_1_pn,k_8,k_8_2);
	}
	/// <summary>
	/// A counter of 0 shows dac and hides ac, and 1 or more shows ac and hides dac; a negative
	/// value leaves both as they are.
	/// </summary>
	void keisan(int kou , GameObject ac,GameObject dac){
			if(kou == 0){
			//無料
			ac.SetActive(false);
			dac.SetActive(true);
			
			}else if(kou >=1){//あり
			ac.SetActive(true);
			dac.SetActive(false);
			}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
