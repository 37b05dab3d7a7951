/*
 * Runs a subclass's DoWork on a named background thread and records the outcome in flags that
 * callers poll. Start clears the completion and error state and launches InsideDoWork.
 * InsideDoWork sets IsComplete in a finally block whether DoWork returns or throws, and a thrown
 * exception's message is stored with IsExceptional set. Stop marks the work complete and cancelled
 * before aborting the thread, so WaitForComplete, which loops until IsComplete is true, returns
 * after either path.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace cylerel.common
{
    public abstract class WorkThreadBase
    {
        private Thread _Thread;
        private bool _IsComplete = false;
        /// <summary>
        /// Reset leaves this flag unchanged, so after Stop it stays true across later Start calls.
        /// </summary>
        private bool _IsCancel = false;
        private bool _IsExceptional = false;
        private string _ExceptionMessage = null;

        protected WorkThreadBase()
        {}

        public bool IsComplete
        {
            get { return _IsComplete;}
        }
        public bool IsCancel
        {
            get { return _IsCancel;}
        }
        public bool IsExceptional
        {
            get { return _IsExceptional;}
        }
        public string ExceptionMessage
        {
            get { return _ExceptionMessage;}
        }
        public virtual void Start()
        {
            Reset();
            _Thread = new Thread(new ThreadStart(InsideDoWork));
            _Thread.Name = GetType().Name;
            // A background thread does not keep the process alive once the foreground threads have
            // ended.
            _Thread.IsBackground = true;
            _Thread.Start();

        }

        public virtual void Stop()
        {
            try
            {
                if (_Thread != null)
                {
                    // Set before Abort so a caller blocked in WaitForComplete is released even if
                    // the thread never reaches its finally block.
                    _IsComplete = true;
                    _IsCancel = true;
                    _Thread.Abort();
                }
            }
            catch
            {}
        }

        public virtual void WaitForComplete()
        {
            while(!_IsComplete)
            {
                Thread.Sleep(200);
                // Pumps pending Windows Forms messages, so a UI thread that calls this keeps
                // responding while it waits.
                Application.DoEvents();
            }
        }

        private void Reset()
        {
            _IsComplete = false;
            _IsExceptional = false;
            _ExceptionMessage = null;
        }
        private void InsideDoWork()
        {
            try
            {
                Reset();
                this.DoWork();
            }
            catch(Exception ex)
            {
                _IsExceptional = true;
                _ExceptionMessage = ex.Message;
            }
            finally
            {
                // Runs on success and on failure alike, so IsComplete is the one flag that marks
                // the end of the work.
                _IsComplete = true;
            }
        }

        protected abstract void DoWork();


    }
}
