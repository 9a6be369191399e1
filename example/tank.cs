// The start: does the engine's part, with the stand-in in stubs/. It builds the tank scene in code,
// as the Unity scene would hold it (art is blank placeholders), and plays what a player does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class tank {
	/// <summary>
	/// The tank scene: score, Main Camera, the player jellyfish k_1, a second jellyfish k_2, the panel
	/// kurage_dashi2 and a glider.
	/// </summary>
	public static void build(){
		score s=new GameObject("score").AddComponent<score>();
		s.suisou_s=2;
		s.suisou_max=5;
		s.kurage1_1_pn=1;
		s.kurage2_1_pn=1;
		haichi h=new GameObject("Main Camera").AddComponent<haichi>();
		h.esa_button=new GameObject("esa_button");
		h.tuto10=new GameObject("tuto10");
		h.tuto10.SetActive(false);
		// The effect and score text templates; tagged so that their clones can be found.
		GameObject start_eff=new GameObject("start_eff"){tag="start_eff"};
		GameObject push_eff=new GameObject("push_eff");
		GameObject hart_eff=new GameObject("hart_eff"){tag="hart_eff"};
		GameObject score_text=new GameObject("score_text"){tag="score_text"};
		score_text.AddComponent<TextMesh>();
		k_ai1 k1=jellyfish("k_1",new Vector3(-3,8,-9.6f));
		k1.gameObject.tag="Player";
		foreach(k_ai1 ai in new[]{k1,jellyfish("k_2",new Vector3(3,8,-9.6f))}){
			ai.start_eff=start_eff;
			ai.push_eff=push_eff;
			ai.hart_eff=hart_eff;
			ai.scoreTextTemplate=score_text;
		}
		k_k_hyouji panel=new GameObject("kurage_dashi2").AddComponent<k_k_hyouji>();
		foreach(var field in panel_fields()){
			field.SetValue(panel,new GameObject("panel_"+field.Name));
		}
		panel.suisou_l=new GameObject("suisou_l").AddComponent<UILabel>();
		panel.suisou_max=new GameObject("suisou_max").AddComponent<UILabel>();
		GameObject glider=new GameObject("glider");
		glider.transform.position=new Vector3(5,0,0);
		glider.AddComponent<k_ai>();
	}

	static k_ai1 jellyfish(string name,Vector3 pos){
		GameObject k=new GameObject(name);
		k.transform.position=pos;
		k.AddComponent<Rigidbody>();
		k.AddComponent<Animator>();
		k.AddComponent<SphereCollider>().isTrigger=true;
		k_ai1 ai=k.AddComponent<k_ai1>();
		ai.mat1=part(k,"mat1").AddComponent<Renderer>().gameObject;
		ai.mat1p=part(k,"mat1p").AddComponent<Renderer>().gameObject;
		ai.mat3=part(k,"mat3").AddComponent<Renderer>().gameObject;
		ai.mat3p=part(k,"mat3p").AddComponent<Renderer>().gameObject;
		ai.eff_pos=part(k,"eff_pos");
		ai.eff_pos.transform.position=pos+Vector3.up;
		ai.tama=part(k,"tama");
		return ai;
	}

	static GameObject part(GameObject k,string name){
		GameObject p=new GameObject(name);
		p.transform.position=k.transform.position;
		p.transform.parent=k.transform;
		return p;
	}

	static IEnumerable<System.Reflection.FieldInfo> panel_fields(){
		return typeof(k_k_hyouji).GetFields().Where(f=>f.FieldType==typeof(GameObject));
	}

	/// <summary>
	/// One piece of food, as the feed button drops it: tagged esa and named after its colour; it
	/// raises the pending count and hides the button.
	/// </summary>
	public static GameObject esa(string colour,Vector3 pos){
		GameObject food=new GameObject(colour){tag="esa"};
		food.transform.position=pos;
		food.AddComponent<SphereCollider>();
		haichi h=GameObject.Find("Main Camera").GetComponent<haichi>();
		h.bust_on_h++;
		h.esa_button.SetActive(false);
		return food;
	}

	static string last_text(){
		return GameObject.FindGameObjectsWithTag("score_text").Last().GetComponent<TextMesh>().text;
	}

	static void Main(string[] args){
		// A saved game whose gauge is not full, so that a meal shows.
		PlayerPrefs.SetInt("manpuku_dosu",60);
		build();
		Engine.Step();
		score s=GameObject.Find("score").GetComponent<score>();
		haichi h=GameObject.Find("Main Camera").GetComponent<haichi>();
		k_ai1 k1=GameObject.Find("k_1").GetComponent<k_ai1>();
		k_ai1 k2=GameObject.Find("k_2").GetComponent<k_ai1>();
		Console.WriteLine($"start: k_1 colour {s.rf},{s.gf},{s.bf}, gauge {s.manpuku_dosu}, score {s.score_point}");

		k1.suisou_ire();
		k2.suisou_ire();
		Engine.Run(8);
		Console.WriteLine($"in the tank: k_1 at {k1.transform.position}, k_2 at {k2.transform.position}, colliders solid: {!k1.GetComponent<SphereCollider>().isTrigger && !k2.GetComponent<SphereCollider>().isTrigger}");

		Vector3 point=new Vector3(0,2,-9.6f);
		k1.tach(point);
		Engine.Run(3);
		Console.WriteLine($"touched at {point}: score {s.score_point}, text {last_text()}, k_1 at {k1.transform.position}");

		string[] colours=args.Length>0?args:new[]{"red"};
		for(int i=0;i<colours.Length;i++){
			esa(colours[i],new Vector3(2*i-colours.Length+1,3.5f,-9.6f));
		}
		Console.WriteLine($"food dropped: {string.Join(" ",colours)}; pending {h.bust_on_h}, feed button shown: {h.esa_button.activeSelf}");
		float until=Time.time+30;
		while(h.bust_on_h>0&&Time.time<until){
			Engine.Step();
		}
		Console.WriteLine($"after {Time.time:F1} s: colour {s.rf},{s.gf},{s.bf}, gauge {s.manpuku_dosu}, score {s.score_point}, text {last_text()}, pending {h.bust_on_h}, feed button shown: {h.esa_button.activeSelf}");

		k1.body_reset();
		Console.WriteLine($"body_reset: colour {s.rf},{s.gf},{s.bf}");

		k_k_hyouji panel=GameObject.Find("kurage_dashi2").GetComponent<k_k_hyouji>();
		var shown=panel_fields().Select(f=>(GameObject)f.GetValue(panel)).Where(o=>o.activeSelf).Select(o=>o.name);
		Console.WriteLine($"panel shows: {string.Join(" ",shown)}; suisou {panel.suisou_l.text} of {panel.suisou_max.text}");
		Console.WriteLine($"glider at {GameObject.Find("glider").transform.position}");
	}
}
