/*
 * Forwards the finished text of this object's InputField to one Lua function and exposes the
 * field's text as a property. SetCallback removes every runtime end-edit listener before adding
 * its own, so only the latest function is called, and passing null leaves none.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;

[RequireComponent(typeof(InputField))]
public class InputFieldController : MonoBehaviour
{
	private InputField field;
	private LuaFunction callbackEndEdit;

	public string text
	{
		get	{ return field.text; }
		set	{ field.text = value; }
	}

	void Awake()
	{
		field = GetComponent<InputField>();
	}

	public void SetCallback(LuaFunction callbackEndEdit)
	{
		this.callbackEndEdit = callbackEndEdit;
		RegListener();
	}

	void RegListener()
	{
		UnRegListener();

		if(callbackEndEdit != null)
		{
			field.onEndEdit.AddListener(a =>
			{
				if(callbackEndEdit != null)
				{
					callbackEndEdit.Call(field.text);
				}
			});
		}
	}

	void UnRegListener()
	{
		field.onEndEdit.RemoveAllListeners();
	}

	void OnDestroy()
	{
		UnRegListener();
		callbackEndEdit = null;
	}
}
