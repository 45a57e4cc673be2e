// Does the hosts' part: loads the plug-in as BepInEx and Unity would, then runs one AI through wake aggro.
#:project ../src/PrioritizePlayers.csproj
#:property PublishAot=false
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;

var plugin = (MonoBehaviour)Activator.CreateInstance(Type.GetType("Prototype.PrioritizePlayers, PrioritizePlayers")!, true)!;
plugin.SendMessage("Awake");
var ai = new BaseAI();
ai.SendMessage("Awake");
Console.WriteLine(ai.prioritizePlayers);
new WakeController { ai = ai }.SendMessage("UpdateAggro");
Console.WriteLine(ai.prioritizePlayers);
