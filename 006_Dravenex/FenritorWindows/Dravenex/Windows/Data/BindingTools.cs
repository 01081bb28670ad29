using System.Windows;
using System.Windows.Data;

namespace Dravenex.Windows.Data
{
    public delegate void ProcessBindingCallback(FrameworkElement element, Binding binding, DependencyProperty property);

    /// <summary>
    /// Helpers over the bindings of a tree of elements.
    /// </summary>
    public static class BindingTools
    {
        /// <summary>
        /// Calls the callback for every Binding set on the element and on the elements below it in the
        /// logical tree.
        /// </summary>
        public static void ProcessBindingsRecurse(DependencyObject root, ProcessBindingCallback callback)
        {
            if (root == null)
                return;

            FrameworkElement element = root as FrameworkElement;
            if (element != null)
            {
                LocalValueEnumerator values = element.GetLocalValueEnumerator();
                while (values.MoveNext())
                {
                    Binding binding = BindingOperations.GetBinding(element, values.Current.Property);
                    if (binding != null)
                        callback(element, binding, values.Current.Property);
                }
            }

            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                DependencyObject dependencyChild = child as DependencyObject;
                if (dependencyChild != null)
                    ProcessBindingsRecurse(dependencyChild, callback);
            }
        }
    }
}
