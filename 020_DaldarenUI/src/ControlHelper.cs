using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// Помощник по выполнению операций с hwnd
    /// </summary>
    public static class ControlHelper
    {
        /// <summary>
        /// Вызвать действие с контролом в потоке создания, если это необходимо
        /// </summary>
        /// <typeparam name="T">Тип контрола</typeparam>
        /// <param name="control">Контрол</param>
        /// <param name="action">Действие</param>
        /// <remarks><para>С целью облегчения использования описанного паттерна, нарушающего await-шаблонную логику кода,
        /// был предложен набор методов, которые инкапсулируют его в себе.</para>
        /// <para>Методы построены с условием вызова InvokeRequired и
        /// при положительном ответе вызывают контрол в потоке создания. В случае false выполняется локальный вызов. 
        /// Топикстарт - 'https://stackoverflow.com/questions/1874728/avoid-calling-invoke-when-the-control-is-disposed'</para></remarks>
        public static void InvokeIfRequired<T>(this T control, Action<T> action) where T : ISynchronizeInvoke
        {
            // When called from another thread, the action is marshalled to the thread that created
            // the control.
            if (control.InvokeRequired)
            {
                // Invoke is synchronous: the caller waits until the UI thread has run the action,
                // and exceptions from the action reach the caller.
                control.Invoke(new Action(() => action(control)), null);
            }
            else
            {
                // On the creating thread, the action runs directly, because marshalling here would
                // be unnecessary.
                action(control);
            }
        }
    }
}
