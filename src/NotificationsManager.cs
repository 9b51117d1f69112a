using UnityEngine;
using System.Collections.Generic;

public class NotificationsManager : MonoBehaviour {
	
	

    private List<int> priceList;
	
	/// <summary>
	/// Adds one for each price that the new star count reaches and the old did not.
	/// </summary>
	public void updateUnseenCharacters(int oldStars, int newStars) {
        SetPriceList();
        for(int i = 0; i < priceList.Count; i++) {
            //Item not unlocked
            if(oldStars < priceList[i]) {
                //Could unlock that item
                if(newStars >= priceList[i]) {
                    GameController.unseenCharacters++;
                }
            }
        }
    }

    void SetPriceList() {
        TextAsset mytxtData = (TextAsset)Resources.Load("CharTexts", typeof(TextAsset));
        string txt = mytxtData.text;
        // Each record between the separators is split by line, and its fifth line is the price.
        string[] split = txt.Split(new string[] { "%%%%%%%%%%" }, System.StringSplitOptions.RemoveEmptyEntries);
        priceList = new List<int>();
        
        foreach(string str in split) {
            string[] tokens = str.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            int p;
            
            // A record with fewer than five lines throws here rather than being skipped.
            if(int.TryParse(tokens[4], out p)) {
                priceList.Add(p);
            } else {
                print("Could not parse " + tokens[4]);
            }
        }
    }
	
}
