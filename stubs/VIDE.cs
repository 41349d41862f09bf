// A small replacement for the VIDE dialogue engine (VIDE_Data.VD, VD2 and VIDE_Assign), written from
// what src/ calls: it loads a dialogue tree from a JSON file in the Dialogues folder and walks it.
// A file is an array of nodes: {"id", "tag", "player", "comments", "next", "vars", "action"}, where
// "next" holds one node id, or one per comment on a player node (none: the dialogue ends there), and
// "vars" keeps its types: 2 is an int, 2.0 a float, "2" a string.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace VIDE_Data
{
    public class VD
    {
        public class NodeData
        {
            public int nodeID;
            public string tag = string.Empty;
            public bool isPlayer;
            public bool isEnd;
            public bool pausedAction;
            public bool dirty;
            public string[] comments = new string[0];
            public int commentIndex;
            public Dictionary<string, object> extraVars = new Dictionary<string, object>();
            public Sprite sprite;
            internal int[] NextNodes = new int[0];
            internal bool IsAction;
        }

        public delegate void ActionNodeEvent(int nodeID);
        public delegate void NodeEvent(NodeData data);
        public static event ActionNodeEvent OnActionNode;
        public static event NodeEvent OnNodeChange;
        public static event NodeEvent OnEnd;

        /// <summary>host: the folder that the dialogue files are read from.</summary>
        public static string DialoguesPath = Path.Combine(AppContext.BaseDirectory, "Dialogues");

        /// <summary>The VIDE_Assign of the dialogue begun last, by VD or by a VD2.</summary>
        public static VIDE_Assign assigned;

        static readonly Dictionary<string, string> Loaded = new Dictionary<string, string>();
        static VD2 Current;

        public static bool isActive { get { return Current != null && Current.isActive; } }
        public static NodeData nodeData { get { return Current == null ? null : Current.nodeData; } }

        /// <summary>Reads every dialogue file in the folder.</summary>
        public static void LoadDialogues()
        {
            foreach (string file in Directory.GetFiles(DialoguesPath, "*.json"))
            {
                Loaded[Path.GetFileNameWithoutExtension(file)] = File.ReadAllText(file);
            }
        }

        public static void BeginDialogue(VIDE_Assign diagToLoad)
        {
            Current = new VD2();
            Current.BeginDialogue(diagToLoad);
            OnNodeChange?.Invoke(Current.nodeData);
        }

        public static void Next()
        {
            if (Current == null)
            {
                return;
            }
            Current.Next();
            if (Current.nodeData.isEnd)
            {
                OnEnd?.Invoke(Current.nodeData);
            }
            else if (Current.nodeData.IsAction)
            {
                OnActionNode?.Invoke(Current.nodeData.nodeID);
            }
            else
            {
                OnNodeChange?.Invoke(Current.nodeData);
            }
        }

        public static void EndDialogue()
        {
            Current = null;
        }

        internal static List<VD2.NodeData> Parse(string dialogue)
        {
            string json = Loaded.TryGetValue(dialogue, out string text) ? text : File.ReadAllText(Path.Combine(DialoguesPath, dialogue + ".json"));
            List<VD2.NodeData> nodes = new List<VD2.NodeData>();
            foreach (JsonElement n in JsonDocument.Parse(json).RootElement.EnumerateArray())
            {
                VD2.NodeData node = new VD2.NodeData { nodeID = n.GetProperty("id").GetInt32() };
                if (n.TryGetProperty("tag", out JsonElement tag))
                {
                    node.tag = tag.GetString();
                }
                node.isPlayer = n.TryGetProperty("player", out JsonElement player) && player.GetBoolean();
                node.IsAction = n.TryGetProperty("action", out JsonElement action) && action.GetBoolean();
                if (n.TryGetProperty("comments", out JsonElement comments))
                {
                    node.comments = comments.EnumerateArray().Select(c => c.GetString()).ToArray();
                }
                if (n.TryGetProperty("next", out JsonElement next))
                {
                    node.NextNodes = next.ValueKind == JsonValueKind.Array ? next.EnumerateArray().Select(x => x.GetInt32()).ToArray() : new[] { next.GetInt32() };
                }
                if (n.TryGetProperty("vars", out JsonElement vars))
                {
                    foreach (JsonProperty v in vars.EnumerateObject())
                    {
                        node.extraVars[v.Name] = Value(v.Value);
                    }
                }
                nodes.Add(node);
            }
            return nodes;
        }

        static object Value(JsonElement v)
        {
            if (v.ValueKind == JsonValueKind.String)
            {
                return v.GetString();
            }
            if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
            {
                return v.GetBoolean();
            }
            string raw = v.GetRawText();
            return raw.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0 ? (object)v.GetSingle() : v.GetInt32();
        }
    }

    /// <summary>One dialogue walked on its own, so that several can run at once.</summary>
    public class VD2
    {
        public class NodeData : VD.NodeData
        {
        }

        public bool isActive;
        public NodeData nodeData;
        List<NodeData> Nodes = new List<NodeData>();

        public void BeginDialogue(VIDE_Assign diagToLoad)
        {
            VD.assigned = diagToLoad;
            Nodes = VD.Parse(diagToLoad.assignedDialogue);
            isActive = true;
            SetNode(Nodes[0].nodeID);
        }

        public void SetNode(int nodeID)
        {
            NodeData node = Nodes.FirstOrDefault(n => n.nodeID == nodeID);
            if (node == null)
            {
                UnityEngine.Debug.LogError("No node " + nodeID + " in the dialogue");
                return;
            }
            nodeData = node;
            node.commentIndex = 0;
            node.isEnd = false;
        }

        /// <summary>
        /// An NPC node shows its comments one by one before moving on; a player node follows the
        /// link of the chosen comment. With no link left, the node is marked as the end.
        /// </summary>
        public void Next()
        {
            if (!isActive || nodeData == null || nodeData.isEnd)
            {
                return;
            }
            if (!nodeData.isPlayer && nodeData.commentIndex < nodeData.comments.Length - 1)
            {
                nodeData.commentIndex++;
                return;
            }
            int[] links = nodeData.NextNodes;
            if (links.Length == 0)
            {
                nodeData.isEnd = true;
                return;
            }
            SetNode(links[nodeData.isPlayer ? Math.Min(nodeData.commentIndex, links.Length - 1) : 0]);
        }
    }
}

/// <summary>Names the dialogue file that a VD or VD2 walks, and how its speaker shows.</summary>
public class VIDE_Assign : MonoBehaviour
{
    public string assignedDialogue;
    public string alias;
    public Sprite defaultNPCSprite;
}
