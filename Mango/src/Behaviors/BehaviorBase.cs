/*
 * Base for behaviors that keeps a reference to the attached control and keeps the behavior's
 * BindingContext equal to that control's. Bindings declared on the behavior therefore resolve
 * against the same view model as the control.
 */
using System;
using Xamarin.Forms;

namespace Mango.Behaviors
{
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        #region Public Properties

        public T AssociatedObject
        {
            get;
            private set;
        }

        #endregion

        #region Protected Methods

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            AssociatedObject = bindable;

            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }

            // Subscribing here and unsubscribing in OnDetachingFrom means context changes reach
            // the behavior only while it is attached.
            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.BindingContextChanged -= OnBindingContextChanged;

            AssociatedObject = null;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            BindingContext = AssociatedObject.BindingContext;
        }

        #endregion
    }
}
