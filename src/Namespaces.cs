// Namespaces named in a using (AdsManager.cs, SkinManager.cs) from which nothing is taken.
namespace PopupSystem.PopupEvents { }
namespace CloudOnceExamples { }
