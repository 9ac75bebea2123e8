using System;
using ZalmeNia.Core;
using Xunit;
using Xunit.Abstractions;

namespace ZalmeNia.Tests
{
    public class ZzEngineDebug
    {
        private readonly ITestOutputHelper output;
        public ZzEngineDebug(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Repro()
        {
            Random r = new Random(1);
            for (int t = 0; t < 80; t++)
            {
                int n = 2 + r.Next(12);
                foreach (string kind in new[] { "ai", "bl", "a9", "bp", "cc" })
                {
                    eval_cm g = new eval_cm();
                    eval_c4[] nodes = new eval_c4[n];
                    for (int i = 0; i < n; i++) { nodes[i] = g.eval_bk(); g.eval_bs(nodes[i], 20 + r.Next(40), 20 + r.Next(30)); }
                    bool tree = kind == "a9" || kind == "cc";
                    string es = "";
                    for (int i = 1; i < n; i++) { int a = r.Next(i); g.eval_bi(nodes[a], nodes[i]); es += a + "-" + i + " "; }
                    if (!tree) for (int k = 0; k < n / 2; k++) { int a = r.Next(n), b = r.Next(n); if (a != b) { g.eval_bi(nodes[a], nodes[b]); es += a + "-" + b + " "; } }
                    if (t == 46 && kind == "bp")
                    {
                        output.WriteLine(es);
                        INodeCursor order = new eval_ao().imethod_0(g);
                        string o = "";
                        for (int k = 0; k < 30 && order.imethod_0(); k++) { o += order.imethod_5().vmethod_5() + " "; order.imethod_1(); }
                        output.WriteLine("order " + o);
                        return;
                    }
                }
            }
        }
    }
}
