using UnityEngine;
using UnityEngine.UI;

namespace Telretor.Entities
{
    // Immediate changes to a node; positions are local.

    public static class Node_Position
    {
        public static void SetPosition(Node node, float x, float y)
        {
            node.transform.localPosition = new Vector3(x, y, node.transform.localPosition.z);
        }

        public static void SetPosition(Node node, Vector2 position)
        {
            SetPosition(node, position.x, position.y);
        }

        public static void SetPositionX(Node node, float x)
        {
            SetPosition(node, x, GetPositionY(node));
        }

        public static void SetPositionY(Node node, float y)
        {
            SetPosition(node, GetPositionX(node), y);
        }

        public static float GetPositionX(Node node)
        {
            return node.transform.localPosition.x;
        }

        public static float GetPositionY(Node node)
        {
            return node.transform.localPosition.y;
        }
    }

    public static class Node_Color
    {
        public static void SetFade(Node node, float alpha)
        {
            Group(node).alpha = alpha;
        }

        internal static CanvasGroup Group(Node node)
        {
            return node.GetComponent<CanvasGroup>() ?? node.gameObject.AddComponent<CanvasGroup>();
        }
    }

    public static class Node_Scale
    {
        public static void SetScale(Node node, Vector3 scale)
        {
            node.transform.localScale = scale;
        }
    }

    public static class Node_Misc
    {
        public static void ChangeSprite(Node node, Sprite sprite)
        {
            node.GetComponent<Image>().sprite = sprite;
        }
    }
}
