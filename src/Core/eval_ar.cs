/*
 * Keeps a bucket priority queue of graph nodes with integer keys. Buckets sit in an outer linked
 * list in ascending key order, and each node is in exactly one bucket. Two node maps give, for
 * each node, its cell inside its bucket and its bucket's cell in the outer list. Nodes are popped
 * from the lowest or highest non-empty bucket, or moved one key up or down. The key-function
 * constructors load the nodes, and eval_d must be called when finished to hand both maps back to
 * the graph.
 */
using eval_a5 = ZalmeNia.Core.INodeMap;
using eval_al = ZalmeNia.Core.LinkedList;
using eval_cf = ZalmeNia.Core.IValueReader;
using eval_cx = ZalmeNia.Core.DLinkNode;
using eval_l = ZalmeNia.Core.YValuesLinkedList;
using eval_q = ZalmeNia.Core.INodeCursor;
using System.Runtime.CompilerServices;
namespace ZalmeNia.Core
{
   public class eval_ar
   {
      /// <summary>
      /// Maps each node to its cell inside its bucket list. The entry is cleared when the node is
      /// popped.
      /// </summary>
      internal eval_a5 eval_a5_0;
      /// <summary>
      /// Maps each node to the cell of its bucket in eval_al_0.
      /// </summary>
      internal eval_a5 eval_a5_1;
      internal al eval_n_0;
      /// <summary>
      /// Buckets are only dropped at either end, and only created at either end with a key one past
      /// that end. Neighboring cells therefore always hold consecutive keys, which eval_a(node) and
      /// eval_b(node) rely on when they treat the next or previous cell as key ± 1.
      /// </summary>
      internal eval_al eval_al_0;
      /// <summary>
      /// Number of nodes still queued.
      /// </summary>
      internal int int_0;
      
      [System.Runtime.CompilerServices.SpecialName]
      public virtual bool eval_c()
      {
         // Empty buckets may remain in the list even when this returns true.
         return this.int_0 == 0;
      }
      public eval_ar(al graph)
      {
         this.eval_n_0 = graph;
         this.eval_a5_0 = graph.eval_n();
         this.eval_a5_1 = graph.eval_n();
         this.eval_al_0 = new eval_al();
         this.int_0 = 0;
      }
      public eval_ar(al graph, eval_cf keyFunction, int minKey, int maxKey):this(graph, keyFunction, minKey, maxKey, (eval_cf)null)
      {
      }
      public eval_ar(al graph, eval_cf keyFunction, int minKey, int maxKey, eval_cf filter)
         : this(graph)
      {
         this.vmethod_0(keyFunction, minKey, maxKey, filter);
      }
      internal virtual void vmethod_0(eval_cf keyFunction, int minKey, int maxKey, eval_cf filter)
      {
         // One bucket per key from minKey to maxKey. With minKey 0 and maxKey 3 there are 4
         // buckets, and a node keyed 2 goes to buckets[2]; a key outside the range throws an index
         // error.
         eval_l[] buckets = new eval_l[maxKey - minKey + 1];
         int index;
         eval_l bucket;
         eval_q cursor, bucketCursor;
         eval_cx bucketCell;
         for (index = minKey; index <= maxKey; index++)
         {
            buckets[index - minKey] = new eval_ar.be(index);
         }
         cursor = this.eval_n_0.vmethod_4();
         while (cursor.imethod_0())
         {
            eval_c4 node = cursor.imethod_5();
            if (filter == null || filter.eval_v(node))
            {
               // Nodes are added at the front, so within a bucket the node loaded last is popped
               // first.
               this.eval_a5_0.eval_a2(node, buckets[keyFunction.eval_t(node) - minKey].AddFirst((object)node));
               this.int_0++;
            }
            cursor.imethod_1();
         }
         // Every bucket, empty or not, is linked in ascending key order.
         for (index = 0; index < buckets.Length; index++)
         {
            bucket = buckets[index];
            bucketCell = this.eval_al_0.AddLast((object)bucket);
            bucketCursor = bucket.GetValuesIterator();
            while (bucketCursor.imethod_0())
            {
               this.eval_a5_1.eval_a2(bucketCursor.imethod_5(), bucketCell);
               bucketCursor.imethod_1();
            }
         }
      }
      public virtual void eval_d()
      {
         this.eval_n_0.eval_a(this.eval_a5_1);
         this.eval_n_0.eval_a(this.eval_a5_0);
      }
      /// <summary>
      /// Pops from the lowest non-empty bucket and drops empty buckets at the front along the way.
      /// Callers check eval_c() first.
      /// </summary>
      public virtual eval_c4 eval_a()
      {
         while (((YValuesLinkedList)this.eval_al_0.GetFirst()).IsEmpty())
         {
            this.eval_al_0.RemoveFirst();
         }
         this.int_0--;
         eval_c4 node = (eval_c4)((YValuesLinkedList)this.eval_al_0.GetFirst()).RemoveFirstValue();
         // After both entries are cleared, the node is no longer known to the queue, and
         // eval_a(node) or eval_b(node) must not be called on it.
         this.eval_a5_1.eval_a2(node, (object)null);
         this.eval_a5_0.eval_a2(node, (object)null);
         return node;
      }
      /// <summary>
      /// Same as eval_a(), but pops from the highest non-empty bucket and trims empty buckets from
      /// the back.
      /// </summary>
      public virtual eval_c4 eval_b()
      {
         while (((YValuesLinkedList)this.eval_al_0.GetLast()).IsEmpty())
         {
            this.eval_al_0.RemoveLast();
         }
         this.int_0--;
         eval_c4 node = (eval_c4)((YValuesLinkedList)this.eval_al_0.GetLast()).RemoveFirstValue();
         this.eval_a5_1.eval_a2(node, (object)null);
         this.eval_a5_0.eval_a2(node, (object)null);
         return node;
      }
      /// <summary>
      /// Raises a queued node's key by one. If it was in the last bucket, say key 2, a new bucket
      /// with key 3 is appended for it.
      /// </summary>
      public virtual void eval_a(eval_c4 node)
      {
         eval_cx nodeCell = (eval_cx)this.eval_a5_0.eval_s(node);
         eval_cx bucketCell = (eval_cx)this.eval_a5_1.eval_s(node);
         eval_ar.be bucket = (eval_ar.be)bucketCell.GetElement();
         eval_l targetBucket = null;
         DLinkNode nextCell = bucketCell.GetNext();
         if (nextCell != null)
         {
            targetBucket = (YValuesLinkedList)nextCell.GetElement();
            this.eval_a5_1.eval_a2(node, nextCell);
         }
         else
         {
            targetBucket = new eval_ar.be(bucket.vmethod_10() + 1);
            this.eval_a5_1.eval_a2(node, this.eval_al_0.AddLast((object)targetBucket));
         }
         bucket.RemoveNode(nodeCell);
         this.eval_a5_0.eval_a2(node, targetBucket.AddFirst((object)node));
      }
      /// <summary>
      /// Lowers a queued node's key by one. A node in a front bucket with key 0 gets a new bucket
      /// with key −1 added before it.
      /// </summary>
      public virtual void eval_b(eval_c4 node)
      {
         eval_cx nodeCell = (eval_cx)this.eval_a5_0.eval_s(node);
         eval_cx bucketCell = (eval_cx)this.eval_a5_1.eval_s(node);
         eval_ar.be bucket = (eval_ar.be)bucketCell.GetElement();
         eval_l targetBucket = null;
         DLinkNode previousCell = bucketCell.GetPrevious();
         if (previousCell != null)
         {
            targetBucket = (YValuesLinkedList)previousCell.GetElement();
            this.eval_a5_1.eval_a2(node, previousCell);
         }
         else
         {
            targetBucket = new eval_ar.be(bucket.vmethod_10() - 1);
            this.eval_a5_1.eval_a2(node, this.eval_al_0.AddFirst((object)targetBucket));
         }
         bucket.RemoveNode(nodeCell);
         this.eval_a5_0.eval_a2(node, targetBucket.AddFirst((object)node));
      }
      /// <summary>
      /// A bucket list that remembers its key. The key is only read when a new bucket is created
      /// beside this one.
      /// </summary>
      internal class be:eval_l
      {
         internal int int_1;
         internal virtual int vmethod_10()
         {
            return this.int_1;
         }
         internal be(int key)
         {
            this.int_1 = key;
         }
      }
   }
}
