/*
 * Stores the clicked button's GameObject name as the chosen class or race on the room manager,
 * depending on isClass, then dims every button and leaves only the clicked one white. The index
 * must be within the buttons array.
 */
using UnityEngine;
using UnityEngine.UI;

public class classSelect : MonoBehaviour
{
    public bool isClass;

    public Button[] buttons;

    public roomManager _roomManager;
    
    public void classSetOnClickButton(int index){
        if(isClass){
            _roomManager._className = buttons[index].gameObject.name;
        }else{
            _roomManager._raceName = buttons[index].gameObject.name;
        }
        selectButtonHighlight(index);
    }

    private void selectButtonHighlight(int index){
        foreach(Button btn in buttons){
            btn.GetComponent<Image>().color = new Color(0.3f,0.3f,0.3f);
        }

        buttons[index].GetComponent<Image>().color = Color.white;
    }
}
