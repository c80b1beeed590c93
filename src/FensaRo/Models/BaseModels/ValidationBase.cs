/*
 * Re-runs every property's validation from scratch and reports whether no errors remain.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace FensaRo.Models.BaseModels;

public class ValidationBase : ObservableValidator
{
    public bool IsValid()
    {
        ClearErrors();
        ValidateAllProperties();
        return !HasErrors;
    }
}
