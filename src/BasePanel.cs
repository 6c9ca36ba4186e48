/*
 * Abstract base for panels that adds nothing to BaseWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BasePanel : BaseWindow
{
	protected BasePanel ()
	{
	}


}
