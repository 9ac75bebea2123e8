/*
 * Force-directed layout that moves nodes in three dimensions and writes back only x and y. eval_ap
 * calls Initialize to build one bk record per node with a random start position and a temperature.
 * It then repeatedly picks a node with PickNode, sums random, gravity, depth, attraction and
 * repulsion forces into one reused vector, adapts the node's temperature with eval_b and moves it
 * with eval_a. Running sums of temperatures, squared temperatures and positions are kept in step
 * with every change and drive both the stop test and the centre-based forces. ApplyPositions
 * copies the result to the graph when the loop ends, even after an exception.
 */
using eval_ae = ZalmeNia.Core.ElapsedTimer;
using eval_q = ZalmeNia.Core.INodeCursor;
using System;

namespace ZalmeNia.Core
{
	public class eval_bl : eval_cj
	{
		/// <summary>
		/// Per-node state: double_6 to double_8 are the position, double_5 the temperature,
		/// double_0 to double_2 and double_3 the previous force and its length, double_10 the
		/// previous cosine, double_9 a radius taken off centre distances, and int_0 a visit stamp.
		/// </summary>
		protected internal class bk
		{
			public eval_c4 eval_c4_0;

			public double double_0;

			public double double_1;

			public double double_2;

			public double double_3;

			public double double_4;

			public int int_0;

			public double double_5;

			public double double_6;

			public double double_7;

			public double double_8;

			public double double_9;

			public double double_10;

			internal bk(eval_c4 node, double temperature, double spread, int nodeCount, eval_da random, eval_b0 graph)
			{
				this.eval_c4_0 = node;
				// A nonzero previous force length lets the first eval_b call run; since the
				// previous force is still zero, that first cosine is 0.
				this.double_3 = 0.0001;
				this.double_5 = temperature;
				this.double_10 = 1.0;
				// A quarter of eval_bp plus eval_bq for the node; the force methods treat it as
				// the node's radius.
				this.double_9 = (graph.eval_bp(node) + graph.eval_bq(node)) / 4.0;
				// Start positions are uniform in a cube that grows with the square root of the
				// node count; spread 80 and 16 nodes give ±144.
				double range = 0.45 * spread * Math.Sqrt((double)nodeCount);
				this.double_6 = random.eval_a(-range, range);
				this.double_7 = random.eval_a(-range, range);
				this.double_8 = random.eval_a(-range, range);
			}
		}

		/// <summary>
		/// A plain x, y, z triple, used both for the per-step force and for the position sum.
		/// </summary>
		protected internal sealed class bl
		{
			internal double double_0;

			internal double double_1;

			internal double double_2;
		}

		private double initialTemperatureFactor;

		private double finalTemperature;

		private double preferredEdgeLength;

		/// <summary>
		/// temperatureSum, temperatureSquareSum and barycenterSum are running totals over all
		/// nodes; eval_b and eval_a update them incrementally, so any code that changes a
		/// temperature or position must update them too.
		/// </summary>
		private double temperatureSum;

		private double temperatureSquareSum;

		private eval_bl.bl barycenterSum;

		private double maxTemperature;

		private double iterationFactor;

		/// <summary>
		/// Raised once per AddWeightedEdgeForces call so a node and its neighbours can be marked
		/// without clearing older marks.
		/// </summary>
		private int visitStamp;

		private eval_b0 graph;

		private eval_bl.bk[] nodeInfos;

		private int nodeCount;

		private eval_bl.bk[] shuffledNodeInfos;

		private eval_da random;

		private bool useEdgeWeights;

		/// <summary>
		/// Compared with timer.Duration once every yieldInterval picks.
		/// </summary>
		private long maxDuration;

		/// <summary>
		/// Zero by default, which leaves AddGravity inactive until eval_b(double) sets a value.
		/// </summary>
		private double gravityFactor;

		private double gravity;

		private eval_ae timer;

		private double attraction;

		private double repulsion;

		private double[] edgeAttractions;

		private double[] edgeRepulsions;

		private double forceDivisor;

		private double forceScale;

		private int yieldInterval;

		
		public eval_bl()
		{
			this.initialTemperatureFactor = 0.65;
			// Always 1.0; the loop stops once the temperature sum falls to finalTemperature
			// squared times the node count.
			this.finalTemperature = Math.Max(0.1, 1.0);
			this.preferredEdgeLength = 80.0;
			this.iterationFactor = 3.0;
			this.useEdgeWeights = true;
			this.maxDuration = 300000L;
			this.gravityFactor = 0.0;
			this.forceDivisor = 2.0;
			this.yieldInterval = 1000;
		}

		virtual public void eval_b(double value)
		{
			this.gravityFactor = value;
		}

		public override bool eval_ao(eval_b0 eval_b0_1)
		{
			return true;
		}

		public override void eval_ap(eval_b0 layoutGraph)
		{
			if (layoutGraph == null)
			{
				return;
			}
			this.graph = layoutGraph;
			if (!this.Initialize(layoutGraph))
			{
				return;
			}
			long iteration = 0L;
			// E.g. 100 nodes allow 3·10000 + 2000 = 32000 picks; 10 nodes give 500, which is
			// raised to the floor of 10000.
			long maxIterations = (long)(this.iterationFactor * (double)eval_bl.Square(this.shuffledNodeInfos.Length) + (double)(20 * this.shuffledNodeInfos.Length));
			maxIterations = Math.Max(maxIterations, 10000L);
			double stopTemperature = this.finalTemperature * this.finalTemperature * (double)this.shuffledNodeInfos.Length;
			eval_bl.bl force = new eval_bl.bl();
			int countdown = this.yieldInterval;
			eval_bl.bk nodeInfo;

			try
			{
				while (!(this.temperatureSum <= stopTemperature))
				{
					if (iteration >= maxIterations)
					{
						break;
					}
					nodeInfo = this.PickNode((int)(iteration & 2147483647L));

					// Every yieldInterval picks the timer is checked and eval_bg.smethod_0 is
					// called; on timeout iteration is set to the limit, so the current step still
					// finishes and the loop exits at the next check.
					if (countdown-- == 0)
					{
						if (timer.Duration > maxDuration)
						{
							iteration = maxIterations;
						}
						eval_bg.smethod_0();
						countdown = yieldInterval;
					}

					// AddRandomImpulse comes first because it assigns rather than adds, which
					// clears the reused vector left over from the previous step.
					this.AddRandomImpulse(nodeInfo, force);
					this.AddGravity(nodeInfo, force);
					this.AddDepthForce(nodeInfo, force);
					if (this.useEdgeWeights)
					{
						this.AddWeightedEdgeForces(nodeInfo, force);
						// AddWeightedRepulsion relies on the stamps AddWeightedEdgeForces has just
						// set, so these two calls must stay in this order.
						this.AddWeightedRepulsion(nodeInfo, force);
					}
					else
					{
						this.AddAttraction(nodeInfo, force);
						this.AddRepulsion(nodeInfo, force);
					}
					double forceLength = Math.Sqrt(force.double_0 * force.double_0 + force.double_1 * force.double_1 + force.double_2 * force.double_2);
					// eval_b compares the new force with the stored previous one, so it must run
					// before eval_a overwrites that force.
					this.eval_b(nodeInfo, force, forceLength);
					this.eval_a(nodeInfo, force, forceLength);
					iteration += 1L;
				}
			}
			finally
			{
				// Runs even when an exception escapes, so the graph always receives the latest
				// positions.
				this.ApplyPositions();
			}
		}

		private bool Initialize(eval_b0 layoutGraph)
		{
			if (layoutGraph == null || layoutGraph.vmethod_2() < 1)
			{
				return false;
			}
			this.graph = layoutGraph;
			this.visitStamp = 1;
			this.timer = new eval_ae();
			this.nodeCount = layoutGraph.eval_i();
			this.nodeInfos = new eval_bl.bk[this.nodeCount];
			// E.g. 100 nodes check the timer every 1001 picks, and a single node every 100001
			// picks.
			this.yieldInterval = 1 + 100000 / nodeCount;
			// With forceDivisor 2 and preferred length 80 this gives forceScale 0.25, attraction
			// 0.25/80 = 0.003125 and repulsion 80³·0.25 = 128000.
			this.forceScale = 1.0 / (2.0 * this.forceDivisor);
			this.gravity = this.forceScale * this.gravityFactor / (this.preferredEdgeLength * 0.05);
			this.attraction = Math.Pow(preferredEdgeLength, -1.0) * this.forceScale;
			this.repulsion = Math.Pow(preferredEdgeLength, 3.0) * this.forceScale;
			temperatureSum = 0;
			temperatureSquareSum = 0;
			barycenterSum = new eval_bl.bl();
			// 1600 for the default preferred length of 80.
			maxTemperature = Math.Max(20*preferredEdgeLength, 10);
			// Fixed seed, so the same graph visited in the same node order yields the same layout.
			random = new eval_da(879L);

			// 0.65·80 = 52 by default, clamped to between 0.1 and maxTemperature.
			double initialTemperature = Math.Max(0.1d, Math.Min((double) (this.initialTemperatureFactor*this.preferredEdgeLength), (double) this.maxTemperature));
			int remaining = this.nodeCount;
			eval_ba.eval_b(layoutGraph);
			this.shuffledNodeInfos = new eval_bl.bk[remaining];
			eval_q nodeIterator = layoutGraph.vmethod_4();
			while (nodeIterator.imethod_0())
			{
				var node = nodeIterator.imethod_5();
				var nodeInfo = new eval_bl.bk(node, initialTemperature, this.preferredEdgeLength, this.nodeCount, this.random, layoutGraph);
				// Filled from the end, while nodeInfos is indexed by each node's vmethod_5, which
				// must be below nodeCount.
				this.shuffledNodeInfos[--remaining] = nodeInfo;

				temperatureSum += nodeInfo.double_5;
				temperatureSquareSum += eval_bl.Square(nodeInfo.double_5);
				barycenterSum.double_0 += nodeInfo.double_6;
				barycenterSum.double_1 += nodeInfo.double_7;
				barycenterSum.double_2 += nodeInfo.double_8;
				nodeInfos[node.vmethod_5()] = nodeInfo;
				nodeIterator.imethod_1();
			}
			this.useEdgeWeights = false;
			return this.shuffledNodeInfos.Length > 0;
		}

		/// <summary>
		/// In each run of count consecutive steps, a random node is swapped into slot count-1, then
		/// count-2, and so on; if Next(n) stays below n, every node is picked once per round in
		/// random order. E.g. with count 4, step 0 draws from slots 0 to 3, step 3 can only take
		/// slot 0, and step 4 starts over.
		/// </summary>
		private eval_bl.bk PickNode(int step)
		{
			int count = this.shuffledNodeInfos.Length;
			int last = count - step % count - 1;
			int index = this.random.Next(last + 1);
			eval_bl.bk picked = this.shuffledNodeInfos[index];
			this.shuffledNodeInfos[index] = this.shuffledNodeInfos[last];
			this.shuffledNodeInfos[last] = picked;
			return picked;
		}

		/// <summary>
		/// Pulls the node toward the other end of each of its edges with magnitude gap²·attraction,
		/// where gap is the distance minus both radii; e.g. gap 40 with attraction 0.003125 gives
		/// 5. Pairs whose radii overlap (gap ≤ 0) add nothing.
		/// </summary>
		private void AddAttraction(eval_bl.bk nodeInfo, eval_bl.bl force)
		{
			double zero = 0.0;
			double forceZ = zero;
			double forceY = zero;
			double forceX = zero;
			eval_dg edge = nodeInfo.eval_c4_0.eval_b();
			while (edge != null)
			{
				eval_bl.bk neighbor = this.nodeInfos[edge.eval_d().vmethod_5()];
				double dx = neighbor.double_6 - nodeInfo.double_6;
				double dy = neighbor.double_7 - nodeInfo.double_7;
				double dz = neighbor.double_8 - nodeInfo.double_8;
				double squaredDistance = dx * dx + dy * dy + dz * dz;
				double distance = Math.Sqrt(squaredDistance);
				double gap = distance - (neighbor.double_9 + nodeInfo.double_9);
				if (!(gap <= 0.0))
				{
					double factor = gap * gap * this.attraction / distance;
					forceX += dx * factor;
					forceY += dy * factor;
					forceZ += dz * factor;
				}
				edge = edge.vmethod_6();
			}
			edge = nodeInfo.eval_c4_0.eval_h();
			while (edge != null)
			{
				eval_bl.bk neighbor = this.nodeInfos[edge.eval_a().vmethod_5()];
				double dx = neighbor.double_6 - nodeInfo.double_6;
				double dy = neighbor.double_7 - nodeInfo.double_7;
				double dz = neighbor.double_8 - nodeInfo.double_8;
				double squaredDistance = dx * dx + dy * dy + dz * dz;
				double distance = Math.Sqrt(squaredDistance);
				double gap = distance - (neighbor.double_9 + nodeInfo.double_9);
				if (!(gap <= 0.0))
				{
					double factor = gap * gap * this.attraction / distance;
					forceX += dx * factor;
					forceY += dy * factor;
					forceZ += dz * factor;
				}
				edge = edge.eval_b();
			}
			force.double_0 += forceX;
			force.double_1 += forceY;
			force.double_2 += forceZ;
		}

		private void AddWeightedEdgeForces(eval_bl.bk nodeInfo, eval_bl.bl force)
		{
			double zero = 0.0;
			double forceZ = zero;
			double forceY = zero;
			double forceX = zero;
			// The node and each neighbour receive the new stamp so that AddWeightedRepulsion skips
			// them.
			this.visitStamp++;
			nodeInfo.int_0 = this.visitStamp;
			eval_dg edge = nodeInfo.eval_c4_0.eval_b();
			while (edge != null)
			{
				eval_bl.bk neighbor = this.nodeInfos[edge.eval_d().vmethod_5()];
				neighbor.int_0 = this.visitStamp;
				double dx = neighbor.double_6 - nodeInfo.double_6;
				double dy = neighbor.double_7 - nodeInfo.double_7;
				double dz = neighbor.double_8 - nodeInfo.double_8;
				double squaredDistance = dx * dx + dy * dy + dz * dz;
				double distance = Math.Sqrt(squaredDistance);
				if (distance != 0.0)
				{
					// The gap is clamped at 1e-6 to avoid dividing by zero when radii overlap; the
					// per-edge repulsion and attraction then combine into one signed factor, where
					// negative pushes apart and positive pulls together.
					double gap = Math.Max(1E-06, distance - (nodeInfo.double_9 + neighbor.double_9));
					double factor = -this.edgeRepulsions[edge.vmethod_5()] / (gap * gap);
					factor += gap * gap * this.edgeAttractions[edge.vmethod_5()];
					factor /= distance;
					forceX += dx * factor;
					forceY += dy * factor;
					forceZ += dz * factor;
				}
				edge = edge.vmethod_6();
			}
			edge = nodeInfo.eval_c4_0.eval_h();
			while (edge != null)
			{
				eval_bl.bk neighbor = this.nodeInfos[edge.eval_a().vmethod_5()];
				neighbor.int_0 = this.visitStamp;
				double dx = neighbor.double_6 - nodeInfo.double_6;
				double dy = neighbor.double_7 - nodeInfo.double_7;
				double dz = neighbor.double_8 - nodeInfo.double_8;
				double squaredDistance = dx * dx + dy * dy + dz * dz;
				double distance = Math.Sqrt(squaredDistance);
				if (distance != 0.0)
				{
					double gap = Math.Max(1E-06, distance - (nodeInfo.double_9 + neighbor.double_9));
					double factor = -this.edgeRepulsions[edge.vmethod_5()] / (gap * gap);
					factor += gap * gap * this.edgeAttractions[edge.vmethod_5()];
					factor /= distance;
					forceX += dx * factor;
					forceY += dy * factor;
					forceZ += dz * factor;
				}
				edge = edge.eval_b();
			}
			force.double_0 += forceX;
			force.double_1 += forceY;
			force.double_2 += forceZ;
		}

		private void AddWeightedRepulsion(eval_bl.bk nodeInfo, eval_bl.bl force)
		{
			double zero = 0.0;
			double forceZ = zero;
			double forceY = zero;
			double forceX = zero;
			for (int index = this.nodeCount - 1; index >= 0; index--)
			{
				eval_bl.bk other = this.nodeInfos[index];
				// Skips the node itself and the neighbours stamped by AddWeightedEdgeForces, whose
				// repulsion is already included in the per-edge term.
				if (other.int_0 != nodeInfo.int_0)
				{
					double dx = nodeInfo.double_6 - other.double_6;
					double dy = nodeInfo.double_7 - other.double_7;
					double dz = nodeInfo.double_8 - other.double_8;
					double squaredDistance = dx * dx + dy * dy + dz * dz;
					if (squaredDistance != 0.0)
					{
						double distance = Math.Sqrt(squaredDistance);
						double gap = Math.Max(1E-06, distance - (nodeInfo.double_9 + other.double_9));
						double factor = this.repulsion / (gap * gap * distance);
						forceX += dx * factor;
						forceY += dy * factor;
						forceZ += dz * factor;
					}
				}
			}
			force.double_0 += forceX;
			force.double_1 += forceY;
			force.double_2 += forceZ;
		}

		/// <summary>
		/// Pushes the node away from every other node with magnitude repulsion/gap²; e.g. gap 80
		/// with repulsion 128000 gives 20. The zero-distance test skips the node itself.
		/// </summary>
		private void AddRepulsion(eval_bl.bk nodeInfo, eval_bl.bl force)
		{
			double zero = 0.0;
			double forceZ = zero;
			double forceY = zero;
			double forceX = zero;
			for (int index = this.nodeCount - 1; index >= 0; index--)
			{
				eval_bl.bk other = this.nodeInfos[index];
				double dx = nodeInfo.double_6 - other.double_6;
				double dy = nodeInfo.double_7 - other.double_7;
				double dz = nodeInfo.double_8 - other.double_8;
				double squaredDistance = dx * dx + dy * dy + dz * dz;
				if (squaredDistance != 0.0)
				{
					double distance = Math.Sqrt(squaredDistance);
					double gap = distance - (nodeInfo.double_9 + other.double_9);
					double factor;
					// Overlapping radii use a tiny fixed divisor in place of gap², giving a very
					// large push that separates the pair.
					if (gap <= 0.0)
					{
						factor = this.repulsion / (1E-08 * distance);
					}
					else
					{
						factor = this.repulsion / (gap * gap * distance);
					}
					forceX += dx * factor;
					forceY += dy * factor;
					forceZ += dz * factor;
				}
			}
			force.double_0 += forceX;
			force.double_1 += forceY;
			force.double_2 += forceZ;
		}

		/// <summary>
		/// Pulls z toward the mean z with strength preferredEdgeLength·n/temperatureSquareSum,
		/// which grows as nodes cool and flattens the layout before only x and y are written; e.g.
		/// 100 nodes at 52 give 8000/270400 ≈ 0.03.
		/// </summary>
		private void AddDepthForce(eval_bl.bk nodeInfo, eval_bl.bl force)
		{
			double offset = this.barycenterSum.double_2 / (double)this.nodeCount - nodeInfo.double_8;
			force.double_2 += offset * this.preferredEdgeLength * (double)this.nodeCount / this.temperatureSquareSum;
		}

		/// <summary>
		/// Pulls the node toward the mean of all positions; e.g. gravityFactor 1 gives 0.25/4 =
		/// 0.0625 per unit of offset.
		/// </summary>
		private void AddGravity(eval_bl.bk nodeInfo, eval_bl.bl force)
		{
			if (this.gravity != 0.0)
			{
				double offsetX = this.barycenterSum.double_0 / (double)this.nodeCount - nodeInfo.double_6;
				double offsetY = this.barycenterSum.double_1 / (double)this.nodeCount - nodeInfo.double_7;
				double offsetZ = this.barycenterSum.double_2 / (double)this.nodeCount - nodeInfo.double_8;
				force.double_0 += offsetX * this.gravity;
				force.double_1 += offsetY * this.gravity;
				force.double_2 += offsetZ * this.gravity;
			}
		}

		private void AddRandomImpulse(eval_bl.bk nodeInfo, eval_bl.bl force)
		{
			// The range is 0.05·(temperature + 2), e.g. 2.7 at 52; temperatures stay at 0.1 or
			// more, so this branch is always taken.
			double range = 0.05 * (nodeInfo.double_5 + 2.0);
			if (range > 0.0)
			{
				force.double_0 = this.random.eval_a(-range, range);
				force.double_1 = this.random.eval_a(-range, range);
				force.double_2 = this.random.eval_a(-range, range);
			}
		}

		/// <summary>
		/// Adapts the temperature from the cosine between this force and the previous one: aligned
		/// forces heat the node and opposed ones cool it, by 0.45·cosine when the sign matches the
		/// previous cosine and 0.15·cosine otherwise, then clamps to between 0.1 and
		/// maxTemperature. E.g. 52 with cosine 0.8 after a previous 1.0 becomes 52.36.
		/// </summary>
		virtual protected internal void eval_b(eval_bl.bk nodeInfo, eval_bl.bl force, double forceLength)
		{
			if (forceLength != 0.0 && nodeInfo.double_3 != 0.0)
			{
				double cosine = force.double_0 * nodeInfo.double_0 + force.double_1 * nodeInfo.double_1 + force.double_2 * nodeInfo.double_2;
				cosine /= forceLength * nodeInfo.double_3;
				// The old value is removed from both sums first so they remain exact totals after
				// the change.
				this.temperatureSquareSum -= nodeInfo.double_5 * nodeInfo.double_5;
				this.temperatureSum -= nodeInfo.double_5;
				if (nodeInfo.double_10 * cosine > 0.0)
				{
					nodeInfo.double_5 += cosine * 0.45;
				}
				else
				{
					nodeInfo.double_5 += cosine * 0.15;
				}
				if (nodeInfo.double_5 > this.maxTemperature)
				{
					nodeInfo.double_5 = this.maxTemperature;
				}
				else
				{
					if (nodeInfo.double_5 < 0.1)
					{
						nodeInfo.double_5 = 0.1;
					}
				}
				this.temperatureSum += nodeInfo.double_5;
				this.temperatureSquareSum += nodeInfo.double_5 * nodeInfo.double_5;
				nodeInfo.double_10 = cosine;
			}
		}

		/// <summary>
		/// Moves the node a distance equal to its temperature along the force direction, shifts the
		/// position sum by the same step, and stores the force for the next eval_b.
		/// </summary>
		virtual protected internal void eval_a(eval_bl.bk nodeInfo, eval_bl.bl force, double forceLength)
		{
			if (forceLength > 0.0)
			{
				double scale = nodeInfo.double_5 / forceLength;
				double moveX = force.double_0 * scale;
				double moveY = force.double_1 * scale;
				double moveZ = force.double_2 * scale;
				nodeInfo.double_6 += moveX;
				nodeInfo.double_7 += moveY;
				nodeInfo.double_8 += moveZ;
				this.barycenterSum.double_0 += moveX;
				this.barycenterSum.double_1 += moveY;
				this.barycenterSum.double_2 += moveZ;
				nodeInfo.double_3 = forceLength;
				nodeInfo.double_0 = force.double_0;
				nodeInfo.double_1 = force.double_1;
				nodeInfo.double_2 = force.double_2;
			}
		}

		/// <summary>
		/// Only x and y reach the graph through eval_br; z is dropped.
		/// </summary>
		private void ApplyPositions()
		{
			for (int index = this.nodeInfos.Length - 1; index >= 0; index--)
			{
				eval_bl.bk nodeInfo = this.nodeInfos[index];
				this.graph.eval_br(nodeInfo.eval_c4_0, nodeInfo.double_6, nodeInfo.double_7);
			}
		}

		private static int Square(int value)
		{
			return value * value;
		}

		private static double Square(double value)
		{
			return value * value;
		}
	}
}
