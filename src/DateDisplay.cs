/*
 * Writes today's local date once at Start, as full month name, two-digit day and four-digit year.
 */
using System;
using UnityEngine;

public class DateDisplay : MonoBehaviour
{
    UILabel _dateLabel;
    DateTime _todaysDate;

    void Start()
    {
        _dateLabel = GetComponent<UILabel>();
        _todaysDate = DateTime.Today;

        _dateLabel.text = _todaysDate.ToString("MMMM dd, yyyy");
    }
}
