/*
 * Builds one ElementBox holding three nodes, a group and two links, then shows that same box in a
 * Network view, a pie chart and a tree side by side in one window. All three views read the one
 * box, so they show the same elements. Each node carries a "traffic" value that the pie chart
 * reads to size its slices.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalmeNia.Charts;
using ZalmeNia.Controls;
using ZalmeNia.Network;

namespace ZalmeNia.Example
{
    /// <summary>
    /// One window: a Network over an ElementBox laid out by AutoLayouter, and beside it a pie chart
    /// and a tree over the same box.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF requires the UI thread to be single-threaded apartment, so Main must carry this
        /// attribute.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            ElementBox box = new ElementBox();
            Group group = new Group();
            group.Name = "Office";
            Node router = CreateNode(box, "Router", 40);
            Node server = CreateNode(box, "Server", 25);
            Node client = CreateNode(box, "Client", 10);
            // Server and Client become children of the group. Router stays outside it.
            group.AddChild(server);
            group.AddChild(client);
            box.Add(group);
            box.Add(new Link(router, server));
            box.Add(new Link(router, client));

            ZalmeNia.Network.Network network = new ZalmeNia.Network.Network(box);
            PieChart<IElement> chart = new PieChart<IElement>(box);
            // The pattern match only succeeds on a boxed double, which CreateNode ensures. Router,
            // Server and Client give slices of 40, 25 and 10. The group has no traffic, so it gets
            // 0.
            chart.ValueFunction = data => data.GetClient("traffic") is double traffic ? traffic : 0;
            Tree<IElement> tree = new Tree<IElement>(box);

            Grid side = new Grid();
            side.RowDefinitions.Add(new RowDefinition());
            side.RowDefinitions.Add(new RowDefinition());
            side.Children.Add(chart);
            Grid.SetRow(tree, 1);
            side.Children.Add(tree);

            Grid grid = new Grid();
            // At two star against the default one star, the network takes 2/3 of the window width:
            // 640 of 960.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.Children.Add(network);
            Grid.SetColumn(side, 1);
            grid.Children.Add(side);

            Window window = new Window { Title = "ZalmeNia", Width = 960, Height = 600, Content = grid };
            // The layout reads the sizes of the element UIs, so it runs once the window shows them.
            window.Loaded += (sender, e) => new AutoLayouter(network).DoLayoutAndZoomOverview("topbottom");
            // Run blocks until the window closes.
            new Application().Run(window);
        }

        private static Node CreateNode(ElementBox box, string name, double traffic)
        {
            Node node = new Node();
            node.Name = name;
            // The parameter is double, so the literal 40 arrives as 40.0 and is stored as a boxed
            // double. A boxed int would fail the `is double` test in the chart.
            node.SetClient("traffic", traffic);
            box.Add(node);
            return node;
        }
    }
}
