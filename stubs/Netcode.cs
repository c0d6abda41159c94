// Stand-in for Unity's Netcode for GameObjects (Unity.Netcode), its Unity transport and the
// Facepunch transport. One process holds one world and there is no wire: an RPC that is called runs
// its body here, as on a host, and a client shares the host's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Netcode
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }

        // The prefab each connecting client gets as its player object (set by the scene builder).
        public GameObject PlayerPrefab;

        public bool IsListening { get; private set; }
        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }
        public bool IsHost { get; private set; }
        public ulong LocalClientId { get; private set; }
        public NetworkClient LocalClient { get; } = new NetworkClient();
        public NetworkSpawnManager SpawnManager { get; } = new NetworkSpawnManager();
        public NetworkTime ServerTime { get { return new NetworkTime(Time.time); } }
        public NetworkTime LocalTime { get { return new NetworkTime(Time.time); } }

        public event Action OnServerStarted;
        public event Action<ulong> OnClientConnectedCallback;

        public NetworkManager()
        {
            Singleton = this;
        }

        public bool StartHost()
        {
            return Begin(true);
        }

        public bool StartClient()
        {
            return Begin(false);
        }

        bool Begin(bool host)
        {
            if (IsListening)
            {
                Debug.LogWarning("Cannot start " + (host ? "Host" : "Client") + " while an instance is already running");
                return false;
            }
            Unity.Netcode.Transports.UTP.UnityTransport transport = GetComponent<Unity.Netcode.Transports.UTP.UnityTransport>();
            if (!host && transport != null)
                Debug.Log("Connecting to " + transport.ConnectionAddress + ":" + transport.Port);
            IsListening = IsClient = true;
            IsServer = IsHost = host;
            LocalClientId = host ? 0UL : 1UL;
            foreach (NetworkObject no in Engine.components.OfType<NetworkObject>().ToList())
                if (!no.IsSpawned && no.gameObject.InScene && no.gameObject.activeInHierarchy)
                    no.Spawn();
            if (PlayerPrefab != null)
            {
                NetworkObject player = Instantiate(PlayerPrefab).GetComponent<NetworkObject>();
                player.SpawnAs(LocalClientId);
                LocalClient.PlayerObject = player;
            }
            if (host)
                OnServerStarted?.Invoke();
            OnClientConnectedCallback?.Invoke(LocalClientId);
            return true;
        }
    }

    public class NetworkClient
    {
        public NetworkObject PlayerObject { get; internal set; }
    }

    public class NetworkSpawnManager
    {
        internal ulong lastId;
        public Dictionary<ulong, NetworkObject> SpawnedObjects { get; } = new Dictionary<ulong, NetworkObject>();
    }

    public struct NetworkTime
    {
        public float TimeAsFloat { get; }

        public NetworkTime(float time)
        {
            TimeAsFloat = time;
        }
    }

    public class NetworkObject : MonoBehaviour
    {
        NetworkManager manager;

        [NonSerialized] public ulong NetworkObjectId;
        [NonSerialized] public ulong OwnerClientId;
        public bool IsSpawned { get; private set; }
        public bool IsOwner { get { return IsSpawned && manager && OwnerClientId == manager.LocalClientId; } }

        public void Spawn(bool destroyWithScene = false)
        {
            SpawnAs(0);
        }

        internal void SpawnAs(ulong owner)
        {
            manager = NetworkManager.Singleton;
            NetworkObjectId = ++manager.SpawnManager.lastId;
            OwnerClientId = owner;
            IsSpawned = true;
            manager.SpawnManager.SpawnedObjects[NetworkObjectId] = this;
            foreach (NetworkBehaviour b in Engine.components.OfType<NetworkBehaviour>().ToList())
                if (b.NetworkObject == this)
                    b.OnNetworkSpawn();
        }

        internal override void OnRemoved()
        {
            if (IsSpawned && manager.SpawnManager.SpawnedObjects.TryGetValue(NetworkObjectId, out NetworkObject no) && ReferenceEquals(no, this))
                manager.SpawnManager.SpawnedObjects.Remove(NetworkObjectId);
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkManager NetworkManager { get { return NetworkManager.Singleton; } }

        // The NetworkObject of this GameObject or the nearest parent that has one.
        public NetworkObject NetworkObject
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<NetworkObject>() is NetworkObject no)
                        return no;
                return null;
            }
        }

        public bool IsOwner { get { return NetworkObject != null && NetworkObject.IsOwner; } }
        public bool IsServer { get { return NetworkManager != null && NetworkManager.IsServer; } }
        public bool IsClient { get { return NetworkManager != null && NetworkManager.IsClient; } }
        public bool IsHost { get { return NetworkManager != null && NetworkManager.IsHost; } }
        public ulong NetworkObjectId { get { return NetworkObject.NetworkObjectId; } }

        public virtual void OnNetworkSpawn() { }
    }

    public enum NetworkVariableReadPermission
    {
        Everyone,
        Owner
    }

    public enum NetworkVariableWritePermission
    {
        Server,
        Owner
    }

    public class NetworkVariable<T>
    {
        public T Value;

        public NetworkVariable(T value = default, NetworkVariableReadPermission readPerm = NetworkVariableReadPermission.Everyone, NetworkVariableWritePermission writePerm = NetworkVariableWritePermission.Server)
        {
            Value = value;
        }
    }

    public enum SendTo
    {
        Server,
        NotServer,
        Everyone,
        ClientsAndHost
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RpcAttribute : Attribute
    {
        public RpcAttribute(SendTo target) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    public struct ClientRpcParams
    {
        public ClientRpcSendParams Send;
    }

    public struct ClientRpcSendParams
    {
        public IReadOnlyList<ulong> TargetClientIds;
    }
}

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour
    {
        [SerializeField] internal string ConnectionAddress = "127.0.0.1";
        [SerializeField] internal ushort Port = 7777;

        public ConnectionAddressData ConnectionData { get { return new ConnectionAddressData { Port = Port }; } }

        public void SetConnectionData(string ipv4Address, ushort port, string listenAddress = null)
        {
            ConnectionAddress = ipv4Address;
            Port = port;
        }
    }

    public struct ConnectionAddressData
    {
        public ushort Port;
    }
}

namespace Netcode.Transports.Facepunch
{
    public class FacepunchTransport : MonoBehaviour
    {
        public ulong targetSteamId;
    }
}
