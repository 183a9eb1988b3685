using System;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// Помощник по выполнению отложенных операций
    /// </summary>
    public class DelayedActionHelper
    {
        /// <summary>
        /// Старт отложенного события
        /// </summary>
        /// <param name="interval">Интервал срабатывания события, мс</param>
        /// <param name="onStart">Событие при вызове</param>
        /// <param name="onUpdate">Событие при перезапуске</param>
        /// <param name="onComplete">Событие, вызываемое по окончании интервала</param>
        /// <remarks>Безопасный метод старта с защитой от повторного старта до истечения интервала</remarks>
        public void Start(int interval, Action onStart, Action onUpdate, Action onComplete)
        {
            // While a countdown is running, further Start calls are ignored entirely. Their
            // callbacks and interval are discarded, not merged.
            if (_timer != null)
                return;

            _onStart = onStart;
            _onUpdate = onUpdate;
            _onComplete = onComplete;

            // Создание таймера
            _timer = new Timer();
            _timer.Interval = interval;
            _timer.Tick += ProcessTimeExpired;
            _timer.Enabled = true;

            // Вызов события "Начало"
            _onStart?.Invoke();
        }

        /// <summary>
        /// Перезапуск отложенного события
        /// </summary>
        /// <remarks>Используется для перезапуска таймера отложенного события</remarks>
        public void Update()
        {
            // Stopping and starting again resets the countdown to the full interval. Each Update
            // therefore pushes completion further away. With no active timer, only onUpdate runs.
            _timer?.Stop();
            _timer?.Start();

            _onUpdate?.Invoke();
        }

        /// <summary>
        /// Перезапуск отложенного события
        /// </summary>
        /// <param name="onUpdate">Событие при перезапуске</param>
        public void Update(Action onUpdate)
        {
            // Replaces the stored callback even when no countdown is active. The new callback is
            // then used by later parameterless Update calls.
            _onUpdate = onUpdate;

            Update();
        }

        /// <summary>
        /// Старт и перезапуск отложенного события
        /// </summary>
        /// <param name="interval">Интервал срабатывания события, мс</param>
        /// <param name="onStart">Событие при вызове</param>
        /// <param name="onUpdate">Событие при перезапуске</param>
        /// <param name="onComplete">Событие, вызываемое по окончании интервала</param>
        /// <remarks>Начало интервала отсчета события инициируется запуском метода</remarks>
        public void StartAndUpdate(int interval, Action onStart, Action onUpdate, Action onComplete)
        {
            // If a countdown is already running, Start does nothing. Update still replaces
            // onUpdate and restarts the interval, so this works as a debounce.
            Start(interval, onStart, onUpdate, onComplete);
            Update(onUpdate);
        }

        /// <summary>
        /// Обработка таймера
        /// </summary>
        /// <param name="sender">Объект, запускающий событие</param>
        /// <param name="e">Параметры события</param>
        private void ProcessTimeExpired(object sender, EventArgs e)
        {
            // The timer is cleared before onComplete runs, so onComplete can call Start again to
            // schedule a new countdown.
            _timer?.Dispose();
            _timer = null;

            _onComplete?.Invoke();
        }

        Timer _timer;

        Action _onStart;
        Action _onUpdate;
        Action _onComplete;
    }
}
