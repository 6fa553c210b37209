/*
 * Declares an internal class whose only member is an empty public constructor, so it keeps no
 * state.
 */
using System.Runtime.CompilerServices;

namespace SelriVel.ESEDBViewer {
  internal class ContactFolderInfoMaintainer {
    public ContactFolderInfoMaintainer() { }
  }
}
