/*
 * Raises PropertyChanged for a view model, taking the property name from a lambda such as () =>
 * Name rather than from a string literal.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;


namespace Eltevo.Base
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        protected BaseViewModel() { }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string prop)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));

        }
        protected void NotifyPropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            LambdaExpression lambda = (LambdaExpression)property;
            // When the body is a conversion, such as () => (object)Count, the member sits in its
            // Operand. A body that is not a member access makes the cast throw
            // InvalidCastException.
            MemberExpression memberExpression = lambda.Body is UnaryExpression
            ? (MemberExpression)((UnaryExpression)lambda.Body).Operand
             : (MemberExpression)lambda.Body;
            OnPropertyChanged(memberExpression.Member.Name);
        }
    }
}
