using System.Collections.Generic;

/// <summary>
/// A state is named and subscribed to the EventSystem like a module; it turns events into
/// game-state switches.
/// </summary>
public interface State : Module
{
}

/// <summary>
/// Keeps the registered states by name and subscribes each to the EventSystem.
/// </summary>
public class StateContainer
{
    private Dictionary<string, State> m_states = new Dictionary<string, State>();

    public void RegisterState(State state)
    {
        m_states[state.GetName()] = state;
        state.SubscribeEvents(Singleton<EventSystem>.GetSingleton());
    }
}
