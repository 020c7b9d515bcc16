/*
 * Switches the scene between low and high quality by toggling the serialized objects' GameObjects
 * and the listed Behaviours together. The chosen level is stored so that clean_up can apply the
 * component state again later.
 */
using UnityEngine;

public class CQualityManager : CSingletonMonobehaviour<CQualityManager > {

	enum QUALITY_TYPE : byte
	{
		LOW,
		HIGH
	}

	[SerializeField] private Transform[] objects;
	[SerializeField] private Behaviour[] components;
	private QUALITY_TYPE quality = QUALITY_TYPE.HIGH;

	public void initialize(bool low_quality) {
		if(low_quality) {
			set_quality(QUALITY_TYPE.LOW);
		}
		else {
			set_quality(QUALITY_TYPE.HIGH);
		}
	}

	/// <summary>
	/// Every component is disabled before it gets its final state, so a component that ends up
	/// enabled goes through OnDisable and then OnEnable again.
	/// </summary>
	public void clean_up() {
		foreach(var comp in components) {
        	comp.enabled = false;
		}

		foreach(var comp in components) {
        	comp.enabled = quality == QUALITY_TYPE.HIGH;
		}
	}

	void set_quality(QUALITY_TYPE type) {
		quality = type;
		if(type == QUALITY_TYPE.LOW) {
			foreach(var obj in objects) {
				obj.gameObject.SetActive(false);
			}

			foreach(var comp in components) {
	        	comp.enabled = false;
			}
		}
		else {
			foreach(var obj in objects) {
				obj.gameObject.SetActive(true);
			}

			foreach(var comp in components) {
	        	comp.enabled = true;
			}
		}
	}
}
