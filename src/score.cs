using UnityEngine;

/// <summary>
/// The player's saved state and the tank's counts, on the object named "score". Awake loads what
/// k_ai1 saves, under the same PlayerPrefs keys.
/// </summary>
public class score : MonoBehaviour {
	//水槽
	public int suisou_max;
	public int suisou_s;
	//持っているクラゲ
	public int kurage1_1_pn;
	public int kurage2_1_pn;
	public int kurage3_1_pn;
	public int kurage4_1_pn;
	public int kurage5_1_pn;
	public int kurage6_1_pn;
	public int kurage7_1_pn;
	public int kurage8_1_pn;
	//body
	public int c_syurui;
	public int rf;
	public int gf;
	public int bf;
	public int rf2;
	public int gf2;
	public int bf2;
	public int minf = 0;
	public int maxf = 100;
	public int minf2 = 0;
	public int maxf2 = 100;
	//manpuku_dosu
	public int manpuku_dosu;
	public int s_tuch = 1;
	public int score_point;
	public int tutorial;
	public float tama_scl = 1;

	void Awake () {
		// The defaults are body_reset's colours, a full gauge and no score.
		rf=PlayerPrefs.GetInt("rf",40);
		gf=PlayerPrefs.GetInt("gf",40);
		bf=PlayerPrefs.GetInt("bf",40);
		rf2=PlayerPrefs.GetInt("rf2",70);
		gf2=PlayerPrefs.GetInt("gf2",70);
		bf2=PlayerPrefs.GetInt("bf2",70);
		manpuku_dosu=PlayerPrefs.GetInt("manpuku_dosu",100);
		score_point=PlayerPrefs.GetInt("score_point",0);
	}
}
