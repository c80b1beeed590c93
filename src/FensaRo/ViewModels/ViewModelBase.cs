/*
 * Gives view models property-change notification through the toolkit's ObservableObject.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace FensaRo.ViewModels;

public class ViewModelBase : ObservableObject;
