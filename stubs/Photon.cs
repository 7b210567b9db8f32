// Stand-in for Photon PUN 2 with no server: one client, alone in its room. Connecting, the lobby and the room
// answer on the next frame; an RPC runs at once on this client.
using System;
using System.Linq;
using UnityEngine;

namespace Photon.Realtime {
    public class Player { public string NickName; }
}

namespace Photon.Chat { }

namespace Photon.Pun {
    using Photon.Realtime;

    public enum RpcTarget { All, AllBuffered }

    public class PunRPC : Attribute { }

    public class MonoBehaviourPunCallbacks : MonoBehaviour {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
    }

    public class PhotonView : MonoBehaviour {
        public Player Owner;
        public bool IsMine => Owner == PhotonNetwork.LocalPlayer;

        public void RPC(string methodName, RpcTarget target, params object[] args) {
            foreach (var b in gameObject.comps.OfType<MonoBehaviour>()) {
                var m = b.GetType().GetMethod(methodName, Engine.Members);
                // Unlike PUN, the target is ignored and the call never leaves this client.
                // AllBuffered keeps nothing for players who join later.
                if (m != null && m.IsDefined(typeof(PunRPC), false)) m.Invoke(b, args);
            }
        }
    }

    public static class PhotonNetwork {
        public static Player LocalPlayer = new Player();

        static void Later(Action<MonoBehaviourPunCallbacks> callback) {
            Engine.actions.Add(() => Engine.Active<MonoBehaviourPunCallbacks>().ForEach(callback));
        }

        public static void ConnectUsingSettings() { Later(c => c.OnConnectedToMaster()); }
        public static void JoinLobby() { Later(c => c.OnJoinedLobby()); }
        public static void JoinOrCreateRoom(string roomName, object roomOptions, object typedLobby) { Later(c => c.OnJoinedRoom()); }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation) {
            var g = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabName), null);
            g.transform.position = position;
            g.transform.rotation = rotation;
            g.GetComponent<PhotonView>().Owner = LocalPlayer;
            return g;
        }
    }
}
