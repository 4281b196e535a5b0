using UnityEngine;

/// <summary>
/// Holds one layout per segment level (0 to 3, 3 for the bonus segment) and shows that level's
/// layout alone.
/// </summary>
public class KiraiRootControl : MonoBehaviour {
	
	public GameObject[] levelObj;	//レベルごとの配置
	
	public virtual void Reset(int level)
	{
		for(int i = 0;i < levelObj.Length;i++)
		{
			levelObj[i].SetActive(i == level);
		}
	}
}
