/*
 * Leaderboard that clears its list each time it is enabled and asks the server for the top-20
 * "pve" rating. Once that answers, whether or not it succeeded, it asks for the "pvp" rating, so
 * the PvE section is always added before PvP. Each successful response adds a localised title row,
 * then one row per entry numbered from 1, with the player's own id marked.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class RatingWindow : BaseWindow
{
	public MainWindow mainWindow;
	public GameObject contentPrefab;
	public GameObject titlePrefab;
	public RectTransform contentPanel;

	public override int GetCode()
	{
		return 11;
	}

	protected override void Init (BaseCfg cfg)
	{
		base.Init(cfg);
	}

	protected new void OnEnable()
	{
		base.OnEnable();
        ClearContent();
		// The two requests are chained rather than run together, which keeps the sections in a
		// fixed order.
		RequestServer request = ApiServer.RatingTop20("pve");
        request.Completed += OnTop20PvE;
        StartCoroutine(request.Execute());
	}

    void OnTop20PvE (RequestServer request)
    {
        if (request.error == null) {
			RatingTop20Response response = new RatingTop20Response(request.result);
			CreateContent(response.list, LanguageManager.Instance.GetTextValue("PVE"));
		}
		// This second request runs even when the PvE request failed.
		RequestServer request2 = ApiServer.RatingTop20("pvp");
		request2.Completed += OnTop20PvP;
		StartCoroutine(request2.Execute());
    }

	void OnTop20PvP (RequestServer request)
	{
		if (request.error == null) {
			RatingTop20Response response = new RatingTop20Response(request.result);
			CreateContent(response.list, LanguageManager.Instance.GetTextValue("PVP"));
		}
	}

	public void OnClose()
	{
        Hide();
		mainWindow.Show(null);
	}

	void CreateContent (List<RatingTop20Response.Item> listItem, string title)
	{
		AddTitle(title);
		for (int i = 0; i < listItem.Count; i++) {
			// Ranks start at 1; a row is marked as the player's own when its id equals
			// General.GetId().
			AddItem(i + 1, listItem[i].rating, listItem[i].id, General.GetId() == listItem[i].id);
		}
	}

	void AddItem (int position, int rating, string id, bool isYou)
	{
		RatingItemUIPrefab ui = Instantiate(contentPrefab).GetComponent<RatingItemUIPrefab>();
		ui.transform.SetParent(contentPanel, false);
		ui.SetValue(position, rating, id, isYou);
	}

	void AddTitle (string title)
	{
		RatingTitleUIPrefab ui = Instantiate(titlePrefab).GetComponent<RatingTitleUIPrefab>();
		ui.transform.SetParent(contentPanel, false);
		ui.SetTitle(title);
	}

	void ClearContent ()
	{
        // The result includes contentPanel's own RectTransform and any nested children; those
        // tagged Parent are kept and all others are destroyed.
        RectTransform[] rts = contentPanel.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rts.Length; i++) {
            if (rts[i].tag == "Parent") {
                continue;
            }
            Destroy(rts[i].gameObject);
        }
	}
}
