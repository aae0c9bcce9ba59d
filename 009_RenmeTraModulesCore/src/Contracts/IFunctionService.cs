/*
 * Contract for getting the module's function items, either as one ModuleFunctionItem or as a
 * bindable collection of FunctionItem.
 */
using RenmeTra.Modules.Core.Models;
using System;
using System.Collections.ObjectModel;

namespace RenmeTra.Modules.Core.Contracts
{
    public interface IFunctionService
    {
        ModuleFunctionItem GetModuleFunctionItems();
        /// <summary>
        /// This attribute only raises a compiler warning, so existing callers still build and
        /// should move to GetModuleFunctionItems.
        /// </summary>
        [Obsolete("Use GetModuleFunctionItems instead.")]
        ObservableCollection<FunctionItem> GetFunctionItems();
      
      
    }
}
