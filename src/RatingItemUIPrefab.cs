/*
 * One leaderboard row. It shows the position and stores the rating at once, then fetches the
 * user's name from the server and fills the value text when the reply arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RatingItemUIPrefab : MonoBehaviour
{
    public Text positionText;
    public Text valueText;

    int rating;

    public void SetValue(int position, int rating, string id, bool isYou)
    {        
        // Position 0 hides the position label.
        positionText.gameObject.SetActive(position != 0);
        positionText.text = position + ".";
        this.rating = rating;
        RequestServer req = ApiServer.InfoUser(id);
        req.Completed += this.OnInfoUser;
        // valueText stays unchanged until the reply arrives, and on a failed request it is never
        // filled.
        StartCoroutine(req.Execute());
        if (isYou)
            valueText.color = new Color(47.0f / 255.0f, 1.0f, 165.0f / 255.0f);
    }

    void OnInfoUser(RequestServer request)
    {
        if (request.error == null)
        {
            var result = new InfoUserResponse(request.result);
            if (result.name == string.Empty || result.name == null)
            {                
                // An empty name is replaced by a random entry from Names.RandNames, picked anew
                // for each row.
                valueText.text = Names.RandNames[UnityEngine.Random.Range(0, Names.RandNames.Length)] + ": " + rating;
            }
            else
            {                
                valueText.text = result.name + ": " + rating;
            }
            
        }
    }
}
