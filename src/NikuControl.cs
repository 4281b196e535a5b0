/*
 * Cycles a sequence of models under this object every endTime seconds while the director's scene
 * is 1, spawning an effect with each. Update runs the timer and calls SetTransNiku, which replaces
 * the child with the next prefab; Pause stops the cycle for half a second and then restarts the
 * timer.
 */
using UnityEngine;
using System.Collections;

public class NikuControl : MonoBehaviour {

	public float endTime = 5;		//次に動作するまでの時間
	private float nowTime;		//経過時間用
	
	private GameDirector gameDirectObj;
	private int nikuLevel = 0;	//食われるモデルのレベル
	private bool puseFlug = false;
	
	// Use this for initialization
	public virtual void Start () {
		
		gameDirectObj = (GameDirector)GameObject.Find ("Main Camera").GetComponent("GameDirector");
		// Set endTime seconds back so that the first check in scene 1 fires at once.
		nowTime = Time.fixedTime- endTime;
	}
	
	// Update is called once per frame
	public virtual void Update (){
		
		if(Time.fixedTime > nowTime + endTime && gameDirectObj.GetScene() == 1 && puseFlug == false)
		{
			//次のステージに登場
			if(transform.GetChildCount() == 0 )
			{
				// With no child present, the sequence restarts at level 0.
				nikuLevel = 0;
			}
			SetTransNiku(nikuLevel);
			nowTime = Time.fixedTime;
		}else if(gameDirectObj.GetScene() != 1)
		{
			// Outside scene 1 the timer keeps restarting, so the next model waits a full endTime.
			nowTime = Time.fixedTime;
		}
	}
	
	public virtual void SetTransNiku(int num)
	{
		
		// Levels go 0, 1, 3, 4 (2 is skipped); at 5 nothing more spawns and the last model stays.
		if(nikuLevel < 5)
		{
			//死体を出す
			//死体がある場合は死体を消す
			if(0 < transform.GetChildCount())
			{
				Destroy(transform.GetChild(0).gameObject);
			}
			NikuEff(nikuLevel);
			GameObject niku = (GameObject)Instantiate(Resources.Load("Chara/omu0" + num.ToString()));
			niku.transform.parent = transform;
			niku.transform.localRotation = Quaternion.identity;
			niku.transform.localPosition = Vector3.zero;
			niku.transform.localScale = Vector3.one;
			//死体レベルを++
			nikuLevel = num + 1;
			//骸骨はスキップ
			if(nikuLevel == 2) nikuLevel ++;
		}
	}
	
	public virtual IEnumerator Pause()
	{
		puseFlug = true;
		yield return new WaitForSeconds(0.5f);
		
		nowTime = Time.fixedTime;
		puseFlug = false;
	}
	
	public virtual void NikuEff(int num)
	{
		
		if(num <4)
		{
			GameObject niku = (GameObject)Instantiate(Resources.Load("Effect/eff_niku"));
			niku.transform.position = transform.position;
			
		}else if(num == 4)
		{
			GameObject niku = (GameObject)Instantiate(Resources.Load("Effect/eff_niku_death"));
			niku.transform.position = transform.position;
		}
		
	}
}
