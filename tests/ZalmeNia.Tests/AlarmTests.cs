/*
 * These tests check that alarms in an ElementBox's AlarmBox are counted on the matching element's
 * AlarmState by severity and by new or acknowledged state. They also check that cleared alarms
 * drop out of the counts and that the alarm-to-element mapping follows element adds, removes and
 * ElementID changes. The highest severity is handed up through parent groups unless a group turns
 * propagation off. Each test builds its own box, so no state is shared between tests.
 */
using Xunit;
using ZalmeNia;

namespace ZalmeNia.Tests
{
    public class AlarmTests
    {
        /// <summary>
        /// Builds an alarm that points at its element by ID value, not by object reference; the box
        /// matches the two through that ID.
        /// </summary>
        private static Alarm NewAlarm(object elementID, AlarmSeverity severity)
        {
            Alarm alarm = new Alarm();
            alarm.ElementID = elementID;
            alarm.AlarmSeverity = severity;
            return alarm;
        }

        [Fact]
        public void AlarmBoxAddAckClearAndRemoveByElement()
        {
            ElementBox box = new ElementBox();
            Node node = new Node();
            box.Add(node);
            AlarmBox alarmBox = box.AlarmBox;
            Alarm alarm = NewAlarm(node.ID, AlarmSeverity.MAJOR);
            alarmBox.Add(alarm);
            alarmBox.Add(NewAlarm(node.ID, AlarmSeverity.MINOR));
            // The MAJOR and MINOR alarms on the same node are kept in separate severity counts, so
            // the MAJOR new count is 1, not 2.
            Assert.Equal(1u, node.AlarmState.GetNewAlarmCount(AlarmSeverity.MAJOR));

            // Acking moves the alarm from the new bucket to the acknowledged one, and an acked
            // alarm still sets the highest native severity.
            alarm.IsAcked = true;
            Assert.Equal(0u, node.AlarmState.GetNewAlarmCount(AlarmSeverity.MAJOR));
            Assert.Equal(1u, node.AlarmState.GetAcknowledgedAlarmCount(AlarmSeverity.MAJOR));
            Assert.Equal(AlarmSeverity.MAJOR, node.AlarmState.HighestNativeAlarmSeverity);

            // a severity change moves the count within the acked bucket
            alarm.AlarmSeverity = AlarmSeverity.WARNING;
            Assert.Equal(0u, node.AlarmState.GetAcknowledgedAlarmCount(AlarmSeverity.MAJOR));
            Assert.Equal(1u, node.AlarmState.GetAcknowledgedAlarmCount(AlarmSeverity.WARNING));

            // Clearing takes the alarm out of every count and out of the severity, so the highest
            // severity falls to the remaining MINOR alarm. The box still holds both alarms,
            // because removal on clear is not set here.
            alarm.IsCleared = true;
            Assert.Equal(0u, node.AlarmState.GetAcknowledgedAlarmCount(AlarmSeverity.WARNING));
            Assert.Equal(AlarmSeverity.MINOR, node.AlarmState.HighestNativeAlarmSeverity);
            Assert.Equal(2, alarmBox.Count);

            // Both alarms go, the cleared one too, so the node is left with no severity at all.
            alarmBox.RemoveAlarmsByElement(node);
            Assert.Equal(0, alarmBox.Count);
            Assert.Null(node.AlarmState.HighestNativeAlarmSeverity);
        }

        [Fact]
        public void MappingFollowsAddsRemovesAndElementIDChanges()
        {
            ElementBox box = new ElementBox();
            AlarmBox alarmBox = box.AlarmBox;
            Node node1 = new Node();
            Node node2 = new Node();
            Alarm alarm = NewAlarm(node1.ID, AlarmSeverity.CRITICAL);
            alarmBox.Add(alarm);
            // The node is not yet in the box, so the alarm maps to nothing; the mapping is made
            // once the node is added.
            Assert.Empty(alarmBox.GetCorrespondingElements(alarm));

            box.Add(node1);
            box.Add(node2);
            Assert.Equal(new IElement[] { node1 }, alarmBox.GetCorrespondingElements(alarm));
            Assert.Equal(AlarmSeverity.CRITICAL, node1.AlarmState.HighestNativeAlarmSeverity);

            // Changing ElementID moves the alarm and its CRITICAL severity from node1 to node2.
            alarm.ElementID = node2.ID;
            Assert.Empty(alarmBox.GetCorrespondingAlarms(node1));
            Assert.Equal(new IAlarm[] { alarm }, alarmBox.GetCorrespondingAlarms(node2));
            Assert.Null(node1.AlarmState.HighestNativeAlarmSeverity);
            Assert.Equal(AlarmSeverity.CRITICAL, node2.AlarmState.HighestNativeAlarmSeverity);

            // Removing node2 also removes its alarm from the box, since this box keeps the default
            // for removal with the element.
            box.Remove(node2);
            Assert.Equal(0, alarmBox.Count);
            Assert.Empty(alarmBox.GetCorrespondingAlarms(node2));
        }

        [Fact]
        public void PropagatorHandsHighestSeverityUpAndDropsItOnClearAndRemove()
        {
            ElementBox box = new ElementBox();
            Group outer = new Group();
            Group group = new Group();
            Node node = new Node();
            Node other = new Node();
            // sizes set, so group layout does not look up images (no PresentationCore under Mono)
            outer.SetSize(20, 20);
            group.SetSize(20, 20);
            node.SetSize(20, 20);
            other.SetSize(20, 20);
            group.Parent = outer;
            node.Parent = group;
            other.Parent = group;
            box.Add(outer);
            Alarm critical = NewAlarm(node.ID, AlarmSeverity.CRITICAL);
            box.AlarmBox.Add(critical);
            box.AlarmBox.Add(NewAlarm(other.ID, AlarmSeverity.MINOR));
            // The node's CRITICAL alarm becomes the overall severity of group and of outer. Outer
            // has no alarm of its own, so its native severity stays null.
            Assert.Equal(AlarmSeverity.CRITICAL, group.AlarmState.HighestOverallAlarmSeverity);
            Assert.Equal(AlarmSeverity.CRITICAL, outer.AlarmState.HighestOverallAlarmSeverity);
            Assert.Null(outer.AlarmState.HighestNativeAlarmSeverity);

            // Clearing drops CRITICAL from the whole chain, leaving the other node's MINOR;
            // clearing it back, or removing it, toggles the same way.
            critical.IsCleared = true;
            Assert.Equal(AlarmSeverity.MINOR, outer.AlarmState.HighestOverallAlarmSeverity);

            critical.IsCleared = false;
            Assert.Equal(AlarmSeverity.CRITICAL, outer.AlarmState.HighestOverallAlarmSeverity);
            box.AlarmBox.Remove(critical);
            Assert.Equal(AlarmSeverity.MINOR, outer.AlarmState.HighestOverallAlarmSeverity);

            box.Remove(other);
            // Removing other takes away its alarm, the last one, so nothing is left to propagate.
            Assert.Null(outer.AlarmState.HighestOverallAlarmSeverity);
        }

        [Fact]
        public void DisabledPropagationKeepsChildSeveritiesOffTheElementAndItsParents()
        {
            ElementBox box = new ElementBox();
            Group outer = new Group();
            Group group = new Group();
            Node node = new Node();
            outer.SetSize(20, 20);
            group.SetSize(20, 20);
            node.SetSize(20, 20);
            group.Parent = outer;
            node.Parent = group;
            box.Add(outer);
            box.AlarmBox.Add(NewAlarm(node.ID, AlarmSeverity.MAJOR));
            box.AlarmBox.Add(NewAlarm(group.ID, AlarmSeverity.WARNING));

            // With propagation off, outer sees only the group's own WARNING and not the node's
            // MAJOR.
            group.AlarmState.IsEnablePropagation = false;
            Assert.Equal(AlarmSeverity.WARNING, outer.AlarmState.HighestOverallAlarmSeverity);
            group.AlarmState.IsEnablePropagation = true;
            Assert.Equal(AlarmSeverity.MAJOR, outer.AlarmState.HighestOverallAlarmSeverity);
        }

        [Fact]
        public void ClearedAlarmsAreNotCountedAndAreRemovedWhenAsked()
        {
            ElementBox box = new ElementBox();
            Node node = new Node();
            box.Add(node);
            Alarm cleared = NewAlarm(node.ID, AlarmSeverity.MAJOR);
            cleared.IsCleared = true;
            box.AlarmBox.Add(cleared);
            // A cleared alarm counts for nothing even when added, and acking it later changes no
            // count.
            Assert.Null(node.AlarmState.HighestNativeAlarmSeverity);
            // ack of a cleared alarm counts nothing
            cleared.IsAcked = true;
            Assert.Equal(0u, node.AlarmState.GetAcknowledgedAlarmCount(AlarmSeverity.MAJOR));

            // Turning the flag on at once removes the cleared alarm already in the box, and a
            // cleared alarm added afterwards is not kept.
            box.AlarmBox.IsRemoveAlarmWhenAlarmIsCleared = true;
            Assert.Equal(0, box.AlarmBox.Count);
            box.AlarmBox.Add(cleared);
            Assert.Equal(0, box.AlarmBox.Count);
        }

        [Fact]
        public void AlarmsStayButStopCountingWhenElementRemovalKeepsThem()
        {
            ElementBox box = new ElementBox();
            Node node = new Node();
            box.Add(node);
            // With this off, the alarm stays in the box after the node leaves but stops counting.
            // Re-adding the node maps it again, so the MAJOR new count is back to 1.
            box.AlarmBox.IsRemoveAlarmWhenElementIsRemoved = false;
            box.AlarmBox.Add(NewAlarm(node.ID, AlarmSeverity.MAJOR));
            box.Remove(node);
            Assert.Equal(1, box.AlarmBox.Count);
            Assert.Null(node.AlarmState.HighestNativeAlarmSeverity);
            box.Add(node);
            Assert.Equal(1u, node.AlarmState.GetNewAlarmCount(AlarmSeverity.MAJOR));
        }
    }
}
