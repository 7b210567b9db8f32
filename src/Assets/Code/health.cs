/*
 * Tracks a player's hit points. Only the owning client applies damage and draws its health bar,
 * and it broadcasts current and maximum values so every client shows the text above that player.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class health : MonoBehaviour
{
    [Header("Health Setup")]
    public int currenthp = 100;

    public int maxhp=100;
    public Image healthBar;

    [Header("UI setting")]

    [SerializeField]
    private float timeLerp;

    public TextMeshProUGUI healthBarText;

    public PhotonView pv;

    public TextMeshPro hpText;

    void Start(){

    }
            
    void Update()
    {
        if(pv.IsMine){
            updateHealthBar();

            pv.RPC("updateHpText",RpcTarget.AllBuffered,currenthp,maxhp);
        }

    }


    private void updateHealthBar(){
        
        healthBarText.text = currenthp.ToString() + "/" + maxhp.ToString();
        
        // At full health the colour is grey (0.73, 0.73, 0.73); at half it is (0.73, 0.5, 0.5),
        // turning redder as HP falls. The fill eases toward the ratio by timeLerp times deltaTime
        // each frame.
        float followRatio = (float) currenthp/ maxhp;
        float showHpColor = Mathf.Clamp(followRatio,0f,0.73f);
        healthBar.color = new Color(0.73f,showHpColor,showHpColor);
        healthBar.fillAmount = Mathf.Lerp(healthBar.fillAmount, followRatio, timeLerp * Time.deltaTime);

    }

    [PunRPC]
    public void takeDamage(int dmg){
        // The RPC reaches all clients; only the owner changes currenthp, and the others learn the
        // value through updateHpText.
        if(!pv.IsMine) return;
        currenthp -= dmg;
    }

    [PunRPC]
    public void updateHpText(int _currentHp,int _maxHp){
        hpText.text = _currentHp.ToString() + "/" + _maxHp.ToString();
    }





}
