/*
 * Counts a placed bomb down on screen, then shows the explosion sprite and enables its trigger so
 * players inside take damage, and about one second after reaching zero asks all clients to remove
 * it. Damage is sent only from the client that owns the touched player, so each hit is applied
 * once.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using TMPro;

                 
public class bomb : MonoBehaviour
{
    [SerializeField] private int damage;

    [SerializeField] private Sprite explodeSprite;

    private SpriteRenderer sr;

    [SerializeField] private float timeWait = 5f;

    [SerializeField] private TextMeshPro text;

    private PhotonView pv;

    private BoxCollider2D boxCol;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        pv = GetComponent<PhotonView>();
        boxCol = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        timeWait -= Time.deltaTime;
        // The "#.0" format shows one decimal, e.g. 4.25 as "4.3"; below one the leading zero is
        // dropped, so 0.5 shows as ".5".
        this.text.text = timeWait.ToString("#.0");

        // Once the countdown passes zero this block runs every frame until the object is
        // destroyed.
        if(timeWait <= 0){
            boxCol.enabled = true;
            this.transform.localScale = Vector3.one;
            this.text.gameObject.SetActive(false);
            explode();
            if(timeWait <= -1){
                pv.RPC("destroySelf",RpcTarget.AllBuffered);
            }
        }
    }

    private void explode(){
        sr.sprite = explodeSprite;
    }

    private void OnTriggerEnter2D(Collider2D col){
        if(col.tag == "Player" && col.GetComponent<PhotonView>().IsMine){
            col.GetComponent<PhotonView>().RPC("takeDamage",RpcTarget.All,damage);
        }
    }

    [PunRPC]
    private void destroySelf(){
        Destroy(this.gameObject);
    }

}
