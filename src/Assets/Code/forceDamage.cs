using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class forceDamage : MonoBehaviour
{
    public int damage;

    public string user;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D col){
        // Only the hit player's owner sends damage. A player whose nickname equals user, set by
        // setUser, is skipped, so the slash spares its caster.
        if(col.GetComponent<health>() && col.GetComponent<PhotonView>().IsMine && col.GetComponent<PhotonView>().Owner.NickName != user){
            col.GetComponent<PhotonView>().RPC("takeDamage",RpcTarget.All,damage);
        }
    }

    [PunRPC]
    public void setUser(string _user){
        this.user = _user;
    }


}
