/*
 * Controls the tutorial highlight: a bordered frame and mask sized from the current tutorial step,
 * a bouncing pointer, and a clickable area that triggers a named function. InitHighlight stores
 * the size that EnablePointer and EnableButton read, so it has to be called first; until then
 * highlightSize is null. No messages are registered, so these methods are reached by direct calls.
 */
using System.Collections.Generic;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.Definition.Delegate;
using solvoLix.Tools.Extensions;
using Holoville.HOTween;

public class ZZVRP_TutorialHighlight : ZZViewReceiverPanel
{
    Point2D highlightSize = null;
    
    //--------------------------------------------------------------
    // 메세지 정보
    //--------------------------------------------------------------
    #region MessageInformations
    public override List<ViewReceiverMessageInformation> MessageInformations
    {
        get
        {
            if(messageInformations.Count <= 0)
            {
            }
            return messageInformations;
        }
    }
    #endregion // MessageInformations

    #region TutorialHighlight
    public void InitHighlight(int _index)
    {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        // Finds the tutorial row for the current section and section count; _index 2 selects its
        // second highlight size and any other value selects the first.
        ZZData_Tutorial data = ZZDataContainer_163.Instance.tutorialstage.Find(item => item.section == dpGame.CurrentTutorialSection && item.sectionCount == dpGame.CurrentTutorialSectionCount);

        if(_index == 2)
            highlightSize = data.GetHighlight2Size();
        else
            highlightSize = data.GetHighlight1Size();

        // For a size of (100, 40) the frame becomes 106 x 46 and the mask is scaled to 202 x 82.
        sprites["Sprite - Highlight"].Size = new UnityEngine.Vector3(highlightSize.x + 6, highlightSize.y +6, 1);
        guiObjects["Mask - Tutorial"].transform.localScale = new UnityEngine.Vector3(highlightSize.x * 2f + 2, highlightSize.y * 2f +2, 1);
    }

    public void EnablePointer()
    {
        guiObjects["Panel - Pointer"].SetActive(true);
        guiObjects["Panel - Pointer"].transform.localPosition = new UnityEngine.Vector3(0, highlightSize.y, 0);
        // The tween moves the pointer 15 units relative to its start at highlightSize.y and back,
        // endlessly, in 0.3 second legs; when a tween is already linked to the transform it is
        // restarted instead of a second one being added.
        if(!HOTween.IsLinkedTo(guiObjects["Panel - Pointer"].transform))
        {
            HOTween.To(guiObjects["Panel - Pointer"].transform, 0.3f,
                new TweenParms().Prop("localPosition", new UnityEngine.Vector3(0, 15, 0), true)
                .Ease(EaseType.EaseInOutQuad)
                .Loops(-1, LoopType.Yoyo));
        }
        else
        {
            HOTween.Restart(guiObjects["Panel - Pointer"].transform);
        }
    }

    public void DisablePointer()
    {
        guiObjects["Panel - Pointer"].SetActive(false);
    }

    public void EnableButton(string _funcName)
    {
        guiObjects["Button - Highlight"].SetActive(true);
        // The clickable area is twice the stored size, e.g. 200 x 80 for (100, 40), and clicking
        // it sends the function named by _funcName through ZZViewSender.
        guiObjects["Button - Highlight"].GetComponent<UnityEngine.BoxCollider>().size = new UnityEngine.Vector3(highlightSize.x * 2f, highlightSize.y * 2f, 0.02f);
        guiObjects["Button - Highlight"].GetComponent<ZZViewSender>().functionName = _funcName;
    }

    public void DisableButton()
    {
        guiObjects["Button - Highlight"].SetActive(false);
    }
    #endregion // TutorialHighlight
}
