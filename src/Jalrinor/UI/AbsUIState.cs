using System.Collections;
using Jalrinor.Tasks;

namespace Jalrinor.UI
{
    /// <summary>
    /// A screen of the UI state machine. Usurp: it becomes current going forward; Usurped: it is
    /// left going forward; Suppress: it becomes current going back; Suppressed: it is left going
    /// back. Going back is, unless a state says otherwise, the same as going forward. The panel
    /// named by GoName is shown on entering and hidden on leaving.
    /// </summary>
    public abstract class AbsUIState
    {
        internal AbsUIState lastState;
        bool available = true;

        /// <summary>
        /// Whether going back may lead to this state.
        /// </summary>
        public virtual bool IsAvailable
        {
            get { return available; }
            set { available = value; }
        }

        /// <summary>
        /// Where going back leads: by default the state this one was entered from.
        /// </summary>
        public virtual AbsUIState LastState
        {
            get { return lastState; }
        }

        public abstract string Key();

        public virtual string GoName()
        {
            return null;
        }

        public virtual void Reset(AbsUIState fromState, params object[] messages)
        {
        }

        public virtual IEnumerator Usurp(AbsUIState state, params object[] messages)
        {
            ShowPanel(true);
            Reset(state, messages);
            yield break;
        }

        public virtual IEnumerator Usurped(AbsUIState state, params object[] messages)
        {
            ShowPanel(false);
            yield break;
        }

        public virtual IEnumerator Suppress(AbsUIState state, params object[] messages)
        {
            return Usurp(state, messages);
        }

        public virtual IEnumerator Suppressed(AbsUIState state, params object[] messages)
        {
            return Usurped(state, messages);
        }

        public void Submit(ITask task)
        {
            TaskManager.Instance.Submit(task);
        }

        protected void ShowPanel(bool show)
        {
            UnityEngine.GameObject panel = GoName() == null ? null : GameObjectPool.Instance.Find(GoName());
            if (panel != null)
            {
                panel.SetActiveRecursively(show);
            }
        }
    }
}
