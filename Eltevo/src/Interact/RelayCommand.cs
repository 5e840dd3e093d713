/*
 * Wraps a typed action and an optional predicate as an ICommand so view models can expose methods
 * to WPF command bindings. The command parameter is cast to T on every CanExecute and Execute
 * call.
 */
using System;
using System.Windows.Input;

namespace Eltevo.Interact
{
    /// <summary>
    /// Windowsの * コマンド* を、MVVMアーキテクチャでサポートするために実装する。
    /// 実行したいメソッドを、 Controller側で実行できるようにカプセル化する
    /// </summary>
    internal class RelayCommand<T> : ICommand
    {
        // 以下実装で必要
        // ① コンストラクタ
        // ② ICommand から派生、必要なメンバを実装
        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            // The action is required; a null predicate is allowed and leaves _MCanExecute null.
            _MExecute = execute ?? throw new ArgumentNullException(nameof(execute));

            if (canExecute != null)
            {
                _MCanExecute = canExecute;
            }
        }

        // 関数オブジェクトを用いて、実行可能かチェックする
        public bool CanExecute(object parameter)
        {
            // With no predicate the command always reports itself executable.
            return _MCanExecute?.Invoke((T)parameter) ?? true;
        }

        // ウィンドウズメッセージを受け取って、コマンドを検出
        public event EventHandler CanExecuteChanged
        {
            // Handlers are hooked to CommandManager.RequerySuggested only when a predicate exists,
            // so WPF re-queries CanExecute on its own triggers. Without a predicate, subscriptions
            // are silently dropped, since the result never changes.
            add
            {
                if (_MCanExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (_MCanExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }


        // relayCommand で実行した処理を実装する
        public void Execute(object parameter)
        {
            _MExecute?.Invoke((T)parameter);
        }

        readonly Action<T> _MExecute;           // relayCommand で実行したい処理を Action で受ける
        readonly Predicate<T> _MCanExecute;     // 実行可能かチェックするメソッド
    }
}
