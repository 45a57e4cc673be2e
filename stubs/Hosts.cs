// Plain stand-ins for the hosts that don't run here, Unity, BepInEx and the game: only what the plug-in touches.
using HarmonyLib;
using RoR2.CharacterAI;
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        // Calls the named method of this object, as Unity calls Awake and FixedUpdate.
        public void SendMessage(string methodName) => AccessTools.Method(GetType(), methodName).Invoke(this, null);
    }
}

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour { }
}

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour { }
}

namespace RoR2.CharacterAI
{
    public class BaseAI : UnityEngine.MonoBehaviour
    {
        public bool prioritizePlayers;

        public Target currentEnemy { get; } = new();

        protected void Awake() { }

        public class Target { public UnityEngine.MonoBehaviour gameObject; }
    }
}

namespace RoR2
{
    public class WakeController : NetworkBehaviour
    {
        public BaseAI ai;

        void UpdateAggro()
        {
            if (!ai.prioritizePlayers) ai.currentEnemy.gameObject = this;
        }
    }

    public class CausticPheromonesAuraController : NetworkBehaviour
    {
        public BaseAI ai;

        void FixedUpdate() => ai.currentEnemy.gameObject = this;
    }
}
