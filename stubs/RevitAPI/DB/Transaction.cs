// Stand-in for Autodesk Revit's API: a transaction that commits or undoes model changes.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Uninitialized,
        Started,
        Committed,
        RolledBack,
    }

    /// <summary>
    /// Groups model changes. One may be open per document at a time; rolling back, or disposing
    /// without commit, undoes its changes. A finished transaction may be started again.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private readonly List<Action> _undo = new List<Action>();
        private string _name;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public Transaction(Document document, string name)
        {
            _document = document ?? throw new ArgumentNullException(nameof(document));
            _name = name;
        }

        public TransactionStatus Start()
        {
            if (_status == TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has started already.");
            if (_document.OpenTransaction != null)
                throw new InvalidOperationException("Another transaction is open in the document.");
            if (string.IsNullOrEmpty(_name))
                throw new InvalidOperationException("A transaction needs a name to start.");
            _undo.Clear();
            _document.OpenTransaction = this;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Start(string transactionName)
        {
            if (_status == TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has started already.");
            _name = transactionName;
            return Start();
        }

        public TransactionStatus Commit()
        {
            // Commits with no regeneration or failure processing and always reports Committed;
            // Revit's Commit may report RolledBack or Pending instead.
            EnsureStarted();
            _undo.Clear();
            _document.OpenTransaction = null;
            _status = TransactionStatus.Committed;
            return _status;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            for (var i = _undo.Count - 1; i >= 0; i--)
                _undo[i]();
            _undo.Clear();
            _document.OpenTransaction = null;
            _status = TransactionStatus.RolledBack;
            return _status;
        }

        public TransactionStatus GetStatus()
        {
            return _status;
        }

        /// <summary>
        /// Rolls back a transaction still open.
        /// </summary>
        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
                RollBack();
        }

        internal void Record(Action undo)
        {
            _undo.Add(undo);
        }

        private void EnsureStarted()
        {
            if (_status != TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has not started.");
        }
    }
}
