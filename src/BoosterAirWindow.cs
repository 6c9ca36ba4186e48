/*
 * Shows the models of an OpenBoosterCfg in a content block. Closing hides it and shows the main
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterAirWindow : BaseWindow {

	public MainWindow mainWindow;
	public AirContentBlock containerContent;
	public Image image;

	public override int GetCode()
	{
		return 0;
	}

	protected override void Init(BaseCfg cfg)
	{
		base.Init(cfg);
		image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
		// The config must be an OpenBoosterCfg; any other type throws on this cast.
		var config = (OpenBoosterCfg)cfg;

		containerContent.Init(config.airs, this, true, false, false);
	}

	public void OnClose()
	{
		Hide ();
		mainWindow.Show(null);
	}

}
