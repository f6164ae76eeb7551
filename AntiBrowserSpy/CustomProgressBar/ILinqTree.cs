/*
 * Describes a tree node that exposes its parent and its child nodes.
 */
using System.Collections.Generic;

namespace AntiBrowserSpy.CustomProgressBar
{
  public interface ILinqTree<T>
  {
    T Parent { get; }
    IEnumerable<T> Children();
  }
}
