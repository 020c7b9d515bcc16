/*
 * Keeps named pools of hidden UI clones, each built from a template object, and records which
 * clones are handed out under each key so they can all be returned at once. make_objectpool
 * registers a pool and an empty in-use list under the key. pop takes a clone and records it.
 * restore_all_to_pool pushes every recorded clone back, deactivates it and empties the list, while
 * restore_to_pool_immediately returns a single clone. The UI_STATE overloads use the enum name as
 * the key, and make_objectpool must run first for a key because the other calls index both
 * dictionaries directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMultipleUIObjectManager : CSingletonMonobehaviour<CMultipleUIObjectManager>
{
	public delegate void FuncData( GameObject obj );

	private	Dictionary<string, CGameObjectpool<GameObject>>	ui_objects;
	private	Dictionary<string, List<GameObject>>			used_states;

	void Awake( )
	{
		ui_objects			= new Dictionary<string, CGameObjectpool<GameObject>>();
		used_states			= new Dictionary<string, List<GameObject>>();
	}

	public void make_objectpool( UI_STATE state, GameObject obj, short count_to_create )
	{
		this.make_objectpool( state.ToString(), obj, count_to_create );
	}

	public void make_objectpool( string key, GameObject obj, short count_to_create )
	{
		// A key that is already registered is ignored, so the first template and count given for a
		// key are kept.
		if( this.ui_objects.ContainsKey( key ) )
		{
			return;
		}

		this.ui_objects.Add( key, new CGameObjectpool<GameObject>( count_to_create, obj,
			delegate(GameObject original)
			{
				// The factory clones the captured template, copies its parent and local position,
				// rotation and scale so each clone sits where the template does, and starts it
				// inactive.
				GameObject ui_obj				= Instantiate( obj );
				ui_obj.transform.parent			= obj.transform.parent;
				ui_obj.transform.localPosition	= obj.transform.localPosition;
				ui_obj.transform.localEulerAngles	= obj.transform.localEulerAngles;
				ui_obj.transform.localScale	= obj.transform.localScale;
				ui_obj.SetActive( false );

				return ui_obj;
			}
		));
		this.used_states.Add( key, new List<GameObject>() );
	}

	public GameObject pop( UI_STATE state )
	{
		return this.pop( state.ToString() );
	}

	public GameObject pop( string key )
	{
		GameObject obj			= this.ui_objects[ key ].pop( );
		this.used_states[ key ].Add( obj );
		return obj;
	}

	public void restore_all_to_pool( UI_STATE state )
	{
		this.restore_all_to_pool( state.ToString() );
	}

	public void restore_all_to_pool( string key )
	{
		if( false == this.used_states.ContainsKey( key ) ) return;

		this.used_states[ key ].ForEach
		(
			delegate( GameObject obj )
			{
				// The list is not changed inside this loop; it is emptied only after every object
				// has been pushed back.
				this.restore_to_pool( key, obj );
			}
		);

		this.used_states[ key ].Clear();
	}

	private void restore_to_pool( UI_STATE state, GameObject obj )
	{
		restore_to_pool( state.ToString(), obj );
	}

	private void restore_to_pool( string key, GameObject obj )
	{
		this.ui_objects[ key ].push( obj );
		obj.SetActive( false );
	}

	public void restore_to_pool_immediately( UI_STATE state, GameObject obj )
	{
		this.restore_to_pool_immediately( state.ToString(), obj );
	}

	public void restore_to_pool_immediately( string key, GameObject obj )
	{
		this.ui_objects[ key ].push( obj );
		// Dropping the object from the in-use list keeps a later restore_all_to_pool from pushing
		// it into the pool a second time.
		this.used_states[ key ].Remove( obj );
		obj.SetActive( false );
	}
}
