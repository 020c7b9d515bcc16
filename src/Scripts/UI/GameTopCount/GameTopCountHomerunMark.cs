/*
 * Shows the result of one pitch slot by turning on one of three child sprites; NONE turns all
 * three off.
 */
using UnityEngine;

public class CGameTopCountHomerunMark : MonoBehaviour
{
	private GameObject		homerun;
	private GameObject		outs;
	private GameObject		hit;
	
	private void Awake()
	{
		homerun = transform.FindChild("homerun").gameObject;
		outs 	= transform.FindChild("out").gameObject;
		hit 	= transform.FindChild("hit").gameObject;
	}
	
	public void refresh(CGameTopCountHomerun.MARK_TYPE type)
	{
		if (type == CGameTopCountHomerun.MARK_TYPE.NONE)
		{
			homerun.SetActive(false);
			outs.SetActive(false);
			hit.SetActive(false);
		}
		else if (type == CGameTopCountHomerun.MARK_TYPE.HOMERUN)
		{
			// This branch and the ones below only turn a sprite on, so marks add up until a NONE
			// reset. STRIKE and FOUL both use the out sprite.
			homerun.SetActive(true);
		}
		else if (type == CGameTopCountHomerun.MARK_TYPE.STRIKE)
		{
			outs.SetActive(true);
		}
		else if (type == CGameTopCountHomerun.MARK_TYPE.HIT)
		{
			hit.SetActive(true);
		}
		else if (type == CGameTopCountHomerun.MARK_TYPE.FOUL)
		{
			outs.SetActive(true);
		}
	}
}
