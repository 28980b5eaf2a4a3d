/*
 * ScriptableObject base whose Name copies the Unity object name when it is empty, and pushes any
 * change back to that name.
 */
using UnityEngine;

public abstract class CoreScriptableObject : ScriptableObject
{
	[HideInInspector]
	[SerializeField]
	private string _name;
	
	public string Name
	{
		get 
		{
			if (string.IsNullOrEmpty(_name))
				_name = this.name;
			return _name;
		}
		set 
		{
			if(_name != value)
			{
				_name = value;
				this.name = _name;
			}
		}
	}
	
	public virtual bool OnInspectorGUI()
	{
		bool hasChanged = false;
		
		return hasChanged;
	}
}
