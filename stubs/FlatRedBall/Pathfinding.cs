// Stand-in for FlatRedBall's node networks: nodes read from a .nntx file and shortest paths.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FlatRedBall.AI.Pathfinding;
using Microsoft.Xna.Framework;

namespace FlatRedBall.AI.Pathfinding
{
    public class PositionedNode
    {
        public string Name;
        public Vector3 Position;
        internal List<PositionedNode> Links = new List<PositionedNode>();
    }

    public class NodeNetwork
    {
        internal List<PositionedNode> Nodes = new List<PositionedNode>();

        public PositionedNode GetClosestNodeTo(ref Vector3 position)
        {
            Vector3 from = position;
            return Nodes.OrderBy(node => Vector3.DistanceSquared(node.Position, from)).FirstOrDefault();
        }

        /// <summary>
        /// The shortest path by distance, start and end included; empty when end can't be reached.
        /// </summary>
        public List<PositionedNode> GetPath(PositionedNode start, PositionedNode end)
        {
            Dictionary<PositionedNode, float> cost = new Dictionary<PositionedNode, float> { { start, 0 } };
            Dictionary<PositionedNode, PositionedNode> cameFrom = new Dictionary<PositionedNode, PositionedNode>();
            List<PositionedNode> open = new List<PositionedNode> { start };
            while (open.Count > 0)
            {
                PositionedNode node = open.OrderBy(n => cost[n]).First();
                open.Remove(node);
                if (node == end) break;
                foreach (PositionedNode next in node.Links)
                {
                    // The cost here is always the straight distance between nodes, whereas
                    // FlatRedBall's links carry their own cost, saved in the file.
                    float nextCost = cost[node] + Vector3.Distance(node.Position, next.Position);
                    if (!cost.ContainsKey(next) || nextCost < cost[next])
                    {
                        cost[next] = nextCost;
                        cameFrom[next] = node;
                        open.Add(next);
                    }
                }
            }
            List<PositionedNode> path = new List<PositionedNode>();
            if (!cost.ContainsKey(end)) return path;
            for (PositionedNode node = end; node != start; node = cameFrom[node]) path.Insert(0, node);
            path.Insert(0, start);
            return path;
        }
    }
}

namespace FlatRedBall.Content.AI.Pathfinding
{
    public class NodeNetworkSave
    {
        XElement mRoot;

        public static NodeNetworkSave FromFile(string fileName)
        {
            return new NodeNetworkSave { mRoot = XElement.Load(FlatRedBallServices.FilePath(fileName)) };
        }

        /// <summary>
        /// Each link joins its two nodes both ways.
        /// </summary>
        public NodeNetwork ToNodeNetwork()
        {
            NodeNetwork network = new NodeNetwork();
            foreach (XElement save in mRoot.Descendants("PositionedNodeSave"))
            {
                network.Nodes.Add(new PositionedNode
                {
                    Name = (string)save.Element("Name"),
                    Position = new Vector3((float)save.Element("X"), (float)save.Element("Y"), (float?)save.Element("Z") ?? 0)
                });
            }
            foreach (XElement save in mRoot.Descendants("PositionedNodeSave"))
            {
                PositionedNode node = network.Nodes.First(n => n.Name == (string)save.Element("Name"));
                foreach (XElement link in save.Descendants("NodeLinkingTo"))
                {
                    PositionedNode other = network.Nodes.First(n => n.Name == link.Value);
                    // Links are made two-way here, while FlatRedBall makes each node's saved links
                    // one-way, from that node only.
                    if (!node.Links.Contains(other)) node.Links.Add(other);
                    if (!other.Links.Contains(node)) other.Links.Add(node);
                }
            }
            return network;
        }
    }
}
