/*
 * Keeps an open, string-keyed ExtensibleVariables bag and a GameSuccess event. Each of the four
 * constructors subscribes the empty SuccessOne to GameSuccess, so the event is non-null right
 * after construction. Clear empties only the bag and leaves event subscriptions in place.
 */
using System;
using System.Collections.Generic;
using ZenneLin.ComponentSystem.Base;
using ZenneLin.ComponentSystem.UnderlyingStructure;

namespace ZenneLin.InstanceZonesSystem.Components.SettlementComponentPackage;

/// <summary>
/// 带有和场景蛇皮存储关系的组件.
/// 完成目标的结算
/// </summary>
internal class SettlementComponent : Component
{
    public Dictionary<string, object> ExtensibleVariables { get; set; } = new();
    public SettlementComponent()
    {
        GameSuccess += SuccessOne;
    }

    public SettlementComponent(string componentId) : base(componentId)
    {
        GameSuccess += SuccessOne;
    }

    public SettlementComponent(string componentId, int allowList) : base(componentId, allowList)
    {
        GameSuccess += SuccessOne;
    }

    public SettlementComponent(string componentId, int allowList, RelayDeviceBase relayDeviceBase) : base(componentId, allowList, relayDeviceBase)
    {
        GameSuccess += SuccessOne;
    }

    public event Action GameSuccess;

    public void SuccessOne()
    {
    }

    public override ComponentBase Clear()
    {
        ExtensibleVariables.Clear();
        return this;
    }
}
